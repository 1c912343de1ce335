/*
 * Drives one object's 2D movement along a straight line, a PathBezier curve, or its own facing,
 * with an optional hit test each frame. A caller sets transform and the public fields, calls
 * DoMove to capture the start and duration, then calls Update every frame. DoUpdate advances time,
 * places and rotates the object, and calls onFinish once the duration has run out. SetRotation and
 * SetMonsterGo prepare the circle-and-box test that GetMonsterInRange runs while bSkill is set.
 */
using System.Collections.Generic;
using UnityEngine;
using SLua;

[CustomLuaClass]
public class Battle2DMove {
    public enum MoveType{
        Straight,
        Bezier,
        MoveByForward,
    }

    public delegate void onFinishDelegate(GameObject go);
    public delegate void OnSkillDamageCallBack(GameObject go);

    public OnSkillDamageCallBack onSkillDamageCallBack;

    public MoveType moveType = MoveType.Straight;

    /// <summary>
    /// Starts paused, so Update does nothing until DoMove clears it.
    /// </summary>
    public bool bPause = true;

    //固定移动速度时间
    public float fixTime = -1;
    //移动速度
    public float speed = 0.3f;

    //两个辅助点(贝塞尔)
    public Vector3 point1 = new Vector3(0, 0, 0);
    public Vector3 point2 = new Vector3(0, 0, 0);

    //自动计算辅助点(贝塞尔)
    public bool bAutoSetPoint = true;

    public Vector3 destination;
    public onFinishDelegate onFinish;
    public GameObject tarGo;
    Vector3 startPos = Vector3.zero; //起始点坐标

    private bool bMoveEnd = false;

    PathBezier path = null;

    private Vector3 forward = new Vector3( 0 , 0 , 0);
    private Vector3 tempPos;
    //已经过去的时间
    private float passTime = 0;
    private float distance = 0;
    private Vector3 dirPos = Vector3.zero;

    private List<int> monsterList = new List<int>();
    private List<int> hitMonsterList = new List<int>();

    public bool bSkill = false;
    public Vector2 monsterSize = new Vector2(0,0);
    public int rangeX = 0;
    public int rangeY = 0;
    float skillRange = 0;

    float mMinX = 0, mMaxX = 0, mMinY = 0, mMaxY = 0;// 第二个矩形的最小和最大顶点
    float sMinX = 0, sMaxX = 0, sMinY = 0, sMaxY = 0;// 当前矩形的最小和最大顶点

    GameObject monsterGo;
    public Transform transform;
    public void DoMove() {
        startPos = transform.position;
        bMoveEnd = false;
        bPause = false;
        passTime = 0;

        // Bezier and Straight moves last distance/speed seconds unless fixTime is positive, so
        // distance must be set here; for example, distance 3 at speed 0.3 takes 10 s.
        if (moveType == MoveType.Bezier)
        {
            if (tarGo != null)
            {
                //计算辅助点
                if (bAutoSetPoint) {
                    point1 = new Vector3((startPos.x + tarGo.transform.position.x) / 2, (startPos.y + tarGo.transform.position.y) / 2 + 0.1f, startPos.z);
                }

                path = new PathBezier(transform.position, point1, point2, tarGo.transform.position);
            }
            else
            {
                //计算辅助点
                if (bAutoSetPoint) {
                    // Without a target, the control point sits halfway across at the higher of the
                    // two y values, which gives an arc; point2 keeps whatever value it was given.
                    point1 = new Vector3((startPos.x + destination.x) / 2, Mathf.Max(startPos.y, destination.y), startPos.z);
                }

                path = new PathBezier(transform.position, point1, point2, destination);
            }

            distance = path.GetLength(20);
        }else if (moveType == MoveType.Straight)
        {
            if (tarGo != null)
            {
                distance = Vector3.Distance(transform.position, tarGo.transform.position);
            }
            else
            {
                distance = Vector3.Distance(transform.position, destination);
            }
        }else if (moveType == MoveType.MoveByForward)
        {
            // This is the unit vector of the z rotation, so 90 degrees gives (0,1,0).
            forward = new Vector3( Mathf.Cos(transform.localEulerAngles.z * Mathf.Deg2Rad),Mathf.Sin(transform.localEulerAngles.z * Mathf.Deg2Rad),0);
        }
    }

    public void SetMonsterGo(GameObject go)
    {
        this.monsterGo = go;
    }

    /// <summary>
    /// Turns the object toward destination the same way DoUpdate does each frame, then sets
    /// skillRange for GetMonsterInRange; rangeX 3 and rangeY 4 give 5.
    /// </summary>
    public void SetRotation()
    {
        Vector3 dis = destination - transform.position;
        if (Utils.LocalMathf.Approximately(dis.x, 0))
        {
            if (dis.y > 0) {
                transform.localEulerAngles = new Vector3(0, 0, 90);
            }else {
                transform.localEulerAngles = new Vector3(0, 0, -90);
            }
        }else {
            // Atan alone covers only -90 to 90 degrees, so leftward directions add 180; (-1,1)
            // gives -45+180 = 135.
            if (dis.x < 0) {
                transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan(dis.y / dis.x) * 180 / Mathf.PI + 180);
            }else {
                transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan(dis.y / dis.x) * 180 / Mathf.PI);
            }
        }

        //矩形直角边的平方和开根就是对角线长度的一半，作为圆半径的值
        skillRange = Mathf.Sqrt(Mathf.Pow(rangeX, 2) + Mathf.Pow(rangeY, 2));

        hitMonsterList.Clear();
        //技能面板距离技能长一小段距离
        point1 = transform.position - dis.normalized * 10;
    }

    /// <summary>
    /// bPause and the callback change only when onFinish is set; bMoveEnd, set by the caller,
    /// already stops Update either way.
    /// </summary>
    private void onMoveEnd() {
        if (onFinish != null) {
            bPause = true;
            onFinish(this.transform.gameObject);
        }
    }

    //触发技能伤害判定
    public void GetMonsterInRange() {
        bool hited = false;
        // A circle test runs first. With rangeY 0 it is the whole test; otherwise the box overlap
        // must also hold.
        if (Vector3.Distance(monsterGo.transform.localPosition, transform.localPosition) <= skillRange)
        {
            if (rangeY == 0)
            {
                hited = true;
            }
            else
            {
                mMinX = monsterGo.transform.localPosition.x - monsterSize.x / 2;
                mMaxX = monsterGo.transform.localPosition.x + monsterSize.x / 2;
                mMinY = monsterGo.transform.localPosition.y - monsterSize.y / 2;
                mMaxY = monsterGo.transform.localPosition.y + monsterSize.y / 2;

                // The skill box spans rangeX and rangeY on each side of this object. With rangeX 2
                // and rangeY 1 at (0,0), and a monster of size (1,1) at (2,0.5), the boxes
                // [-2,2]x[-1,1] and [1.5,2.5]x[0,1] overlap and the distance 2.06 is within 2.24,
                // so it counts as a hit; edges that only touch do not count.
                sMinX = transform.localPosition.x - rangeX;
                sMaxX = transform.localPosition.x + rangeX;
                sMinY = transform.localPosition.y - rangeY;
                sMaxY = transform.localPosition.y + rangeY;

                //相交判定，两个矩形在X和Y方向上都有重叠才算相交
                if (!(mMaxX <= sMinX) && !(sMaxX <= mMinX) && !(mMaxY <= sMinY) && !(sMaxY <= mMinY))
                {
                    hited = true;
                }
            }
        }
        
        
        // Fires on every frame the overlap holds, and needs onSkillDamageCallBack to be set.
        if( hited == true ) {
            onSkillDamageCallBack(this.transform.gameObject);
        }
    }

    void DoUpdate() {
        // The end check runs before time advances, so the last frame placed may have progress just
        // above 1; Vector3.Lerp clamps that to the end point.
        if (fixTime > 0)
        {
            if (passTime > fixTime)
            {
                bMoveEnd = true;
                onMoveEnd();
                return;
            }
        }else  {
            if (passTime / (distance / speed) >= 1)
            {
                bMoveEnd = true;
                onMoveEnd();
                return;
            }
        }

        passTime += Time.deltaTime;

        if (moveType == MoveType.Bezier)
        {
            if (fixTime > 0)
            {
                path.GetPointAtTime(passTime / fixTime, out tempPos);
            }else {
                path.GetPointAtTime(passTime / (distance / speed), out tempPos);
            }

            dirPos = tempPos - transform.position;
            if (Utils.LocalMathf.Approximately(dirPos.x, 0))
            {
                if (dirPos.y > 0)
                {
                    transform.localEulerAngles = new Vector3(0, 0, 90);
                }
                else {
                    transform.localEulerAngles = new Vector3(0, 0, -90);
                }
            }else{
                if (dirPos.x < 0)
                {
                    transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan(dirPos.y / dirPos.x) * 180 / Mathf.PI + 180);
                }
                else {
                    transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan(dirPos.y / dirPos.x) * 180 / Mathf.PI);
                }
            }

            transform.position = tempPos;
        }else if (moveType == MoveType.MoveByForward)
        {
            // This mode moves only when fixTime is positive.
            if (fixTime > 0)
            {
                transform.position += forward * speed * Time.deltaTime;
            }
        }else{
            if (fixTime > 0)
            {
                // Lerp always ends at destination, even when DoMove measured distance to tarGo.
                tempPos = Vector3.Lerp(startPos, destination, passTime / fixTime);
            }
            else {
                tempPos = Vector3.Lerp(startPos, destination, passTime / (distance / speed));
            }

            dirPos = tempPos - transform.position;
            if (Utils.LocalMathf.Approximately(dirPos.x, 0))
            {
                if (dirPos.y > 0)
                {
                    transform.localEulerAngles = new Vector3(0, 0, 90);
                }
                else {
                    transform.localEulerAngles = new Vector3(0, 0, -90);
                }
            }
            else {
                if (dirPos.x < 0)
                {
                    transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan(dirPos.y / dirPos.x) * 180 / Mathf.PI + 180);
                }
                else {
                    transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan(dirPos.y / dirPos.x) * 180 / Mathf.PI);
                }
            }
            transform.position = tempPos;
        }

        if(bSkill) {
            GetMonsterInRange();
        }
    }

    /// <summary>
    /// This is not a MonoBehaviour; Battle2DMoveManager's Update calls it for each listed move.
    /// </summary>
    public void Update() {
        if (bPause)
        {
            return;
        }

        if (bMoveEnd) {
            return;
        }

        DoUpdate();
    }
}
