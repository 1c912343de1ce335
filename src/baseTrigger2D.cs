/*
 * Relays Unity's 2D trigger enter, stay and exit events to optional callbacks, passing the other
 * collider's GameObject; an unset callback makes that event do nothing. Unlike ball, it has no
 * switch to mute the callbacks and does not move.
 */
using UnityEngine;
using SLua;

/// <summary>
/// 基础碰撞盒子
/// </summary>
 [CustomLuaClass]
public class baseTrigger2D : MonoBehaviour {
    private Rigidbody2D rigidbody2D;
    

    public delegate void OnCollisionEnter(GameObject go);
    public delegate void OnCollisionExit(GameObject go);
    public delegate void OnCollisionStay(GameObject go);

    public OnCollisionEnter OnEnterCallBack;
    public OnCollisionStay OnStayCallBack;
    public OnCollisionExit OnExitCallBack;
    // Use this for initialization
    void Start () {
        // Adds a Rigidbody2D when missing; Unity sends trigger messages only when at least one of
        // the two objects has one.
        rigidbody2D = this.gameObject.GetComponent<Rigidbody2D>();
        if( rigidbody2D == null )
        {
            rigidbody2D = this.gameObject.AddComponent<Rigidbody2D>();
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (OnEnterCallBack != null)
        {
            OnEnterCallBack(coll.gameObject);
        }
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        if (OnStayCallBack != null)
        {
            OnStayCallBack(coll.gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (OnExitCallBack != null)
        {
            OnExitCallBack(coll.gameObject);
        }
    }
}
