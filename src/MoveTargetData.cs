using UnityEngine;

/// <summary>
/// One BattlePVPManager move: tfPlayer goes toward endPos at speed until useTime runs out.
/// </summary>
public class MoveTargetData : PoolsCellBase
{
    public Transform tfPlayer;
    public Vector3 endPos;
    public float speed;
    public float useTime;
    public bool bStartMove;
    public BattlePVPManager.MoveComplete onFinish;
    public int iParam;
}
