/*
 * Moves a 2D body in a set direction and at a set speed through Rigidbody2D.MovePosition, and
 * forwards trigger enter, stay and exit events to optional callbacks. It stays still until
 * SetVelocity is called, StopMove halts it again, and SetForbidTrigger mutes all three callbacks.
 */
using UnityEngine;
using SLua;

[CustomLuaClass]
public class ball : MonoBehaviour {
    Vector2 moveDir = Vector2.up;

    private Rigidbody2D rb2D;

    private float speed = 0;

    // 是否锁住不动
    private bool bForbidMove = true;

    public delegate void OnCollisionEnter(GameObject go);
    public delegate void OnCollisionExit(GameObject go);
    public delegate void OnCollisionStay(GameObject go);

    private bool bForbidTrigger;

    private CircleCollider2D circleCld;

    public OnCollisionEnter OnEnterCallBack;
    public OnCollisionStay OnStayCallBack;
    public OnCollisionExit OnExitCallBack;
    // Use this for initialization
    void Start () {
        // Direction and speed are reset only while still, so a SetVelocity before Start holds.
        if (bForbidMove)
        {
            moveDir = Vector2.up;
            speed = 0;
        }
        // A Rigidbody2D is added when missing, because FixedUpdate moves the body through it.
        rb2D = this.gameObject.GetComponent<Rigidbody2D>();
        if (rb2D == null)
        {
            rb2D = this.gameObject.AddComponent<Rigidbody2D>();
        }
    }
	
	void FixedUpdate () {
        if (bForbidMove) return;

        // moveDir is not normalised, so its length scales the speed; (0,2) at speed 3 with a 0.02
        // s step moves 0.12.
        if( !float.IsNaN( moveDir.x ) && !float.IsNaN(moveDir.y) )
            rb2D.MovePosition( new Vector2(this.transform.position.x, this.transform.position.y) + moveDir * Time.fixedDeltaTime * speed);
        else
        {
            Debug.Log("IsNaN(moveDir");
        }
    } 

    public void SetVelocity(Vector2 v2, float sp)
    {
        bForbidMove = false;
        moveDir = v2;
        speed = sp;
    }

    public void StopMove()
    {
        // Keeps moveDir and speed; the next SetVelocity replaces both.
        bForbidMove = true;
    }

    public void SetForbidTrigger( bool bSwitch )
    {
        bForbidTrigger = bSwitch;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // The flag blocks only these callbacks; Unity still delivers the trigger messages.
        if (bForbidTrigger) return;
        
        if (OnEnterCallBack != null)
        {
            OnEnterCallBack(coll.gameObject);
        }
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        if (bForbidTrigger) return;
        if (OnStayCallBack != null)
        {
            OnStayCallBack(coll.gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (bForbidTrigger) return;
        if (OnExitCallBack != null)
        {
            OnExitCallBack(coll.gameObject);
        }
    }

}
