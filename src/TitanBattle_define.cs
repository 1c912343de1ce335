/*
 * Plain data classes with public fields and no behaviour. Every record extends KeyFrameBase, so
 * each carries a float keyFrameTime and an int nType that nothing here sets or checks. The
 * subclasses add the fields of one kind of recorded event, and HeroBattleData holds one fighter's
 * numbers and flags.
 */
using UnityEngine;
using SLua;

public class KeyFrameBase {
    public float keyFrameTime;
    public int nType;
}

public class RecordTowardData : KeyFrameBase {
    public bool turnRight;
}

public class RecordMoveData : KeyFrameBase
{
    public Vector3 startPos;
    public Vector3 endPos;
    public float castTime;
}

public class RecordSkillData : KeyFrameBase
{
    public int iFireSkillID;
    public int targetID;
}

public class RecordSkillEffectData : KeyFrameBase {
    public int iFireSkillID;
    public int targetID;
    public Vector3 pos;
}

public class RecordSkillEffectFlyData : KeyFrameBase
{
    public int iFireSkillID;
    public int targetID;
    public Vector3 startPos;
    public Vector3 endPos;
    public int flyType;
    public Vector3 param;
    public float castTime;
}

public class RecordHurtData : KeyFrameBase
{
    public int iHurt;
    public bool bCrit;
}

public class RecordDeadData : KeyFrameBase {
    public Vector3 delayShowDeadEffect;
}

public class RecordDeadEffectData : KeyFrameBase {
    public Vector3 pos;
}

//具体某一帧，记录某一帧的具体数据
//动态数据
public class RecordKeyFrame : KeyFrameBase {
    //移动中
    public bool bMove = false;
    /// <summary>
    /// Vectors default to zero, numbers to 0 and bMove to false until a producer fills them.
    /// </summary>
    public Vector3 pos = new Vector3();

    //技能释放
    public int iFireSkillID = 0;

    //伤害和技能特效（飞行）
    public Vector3 effectPos = new Vector3();
    public int targetID = 0;
    public float fHurt = 0;
};

public class HeroBattleData
{
    public int id;
	public int camp;
	public int pos;
	public Vector3Int cube;//格子坐标
	public float attack;
	public float life;
	public float crit;
	public float critParam;
	public float atkCD;
	public bool bDead;
	public int heroType;
	public int state;//AI 逻辑状态
}
