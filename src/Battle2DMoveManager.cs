using System.Collections.Generic;
using UnityEngine;
using SLua;

[CustomLuaClass]
public class Battle2DMoveManager : MonoBehaviour {
    public List<Battle2DMove> moveList = new List<Battle2DMove>();
    List<Battle2DMove> delList = new List<Battle2DMove>();

    void Start () {

    }
	
    /// <summary>
    /// The new move starts paused. Set transform and fields, then call DoMove.
    /// </summary>
    public Battle2DMove AddMoveObj() {
        var moveObj = new Battle2DMove();
        moveList.Add(moveObj);
        return moveObj;
    }

    /// <summary>
    /// Removal from moveList waits until after the update loop, so no move is skipped that frame.
    /// </summary>
    public void DelayDelMoveObj(Battle2DMove move) {
        delList.Add(move);
    }

    public void DelMoveObj(Battle2DMove move) {
        moveList.Remove(move);
    }

    /// <summary>
    /// Each move advances once per frame, in list order.
    /// </summary>
    void Update () {
        for (int i=0; i < moveList.Count; i++) {
            moveList[i].Update();
        }

        for (int i=0;i< delList.Count;i++) {
            DelMoveObj(delList[i]);
        }
        delList.Clear();
    }
}
