/*
 * Moves transforms toward end positions over a fixed time, keyed by ids from an increasing
 * counter. StartMove takes a MoveTargetData from the pool set up in the constructor and stores it
 * in workerDic. Update steps every active entry each frame, and entries whose time runs out or
 * whose transform is gone are removed after the loop and returned to the pool. PauseMove and
 * StopMove act by id, or by the first entry whose transform matches.
 */
using System.Collections.Generic;
using UnityEngine;
using SLua;
using LuaInterface;

[CustomExLuaClass]
public class BattlePVPManager : Utils.Singleton<BattlePVPManager>
{
    private PoolsCellBase NewMoveTargetData()
    {
        return new MoveTargetData();
    }

    private Dictionary<int, MoveTargetData>.Enumerator enumerator;
    private Dictionary<int, MoveTargetData>.Enumerator enumerator2;

    private float deltaTime;

    private MoveTargetData tmpData;

    private Dictionary<int, MoveTargetData> workerDic = new Dictionary<int, MoveTargetData>();

    private List<int> _listData = new List<int>();

    public  BattlePVPManager()
    {
        PoolsMgr.getInstance().InitPool("moveTargetData", NewMoveTargetData, null, 15, true);
    }
    int id = 0;
    /// <summary>
    /// Ids start at 1 and are never reused, not even after ClearWorker, so the -1 that Find returns
    /// cannot clash with a real id.
    /// </summary>
    int NewID()
    {
        id++;
        return id;
    }

    /// <summary>
    /// This is a linear search; if several entries share one transform, the first one the
    /// enumerator yields wins.
    /// </summary>
    private int Find( Transform tfGo)
    {
        enumerator2 = workerDic.GetEnumerator();
        while (enumerator2.MoveNext())
        {
            if (enumerator2.Current.Value.tfPlayer == tfGo)
            {
                return enumerator2.Current.Key;
            }
        }

        return -1;
    }

    /// <summary>
    /// Takes an entry from the "moveTargetData" pool, starts it under a new id and returns the id.
    /// </summary>
    public int StartMove(GameObject go, Vector3 endPos, float speed, float useTime, MoveComplete onFinish, int iParam)
    {
        MoveTargetData data = (MoveTargetData)PoolsMgr.getInstance().GetOne("moveTargetData");
        data.tfPlayer = go.transform;
        data.endPos = endPos;
        data.speed = speed;
        data.useTime = useTime;
        data.onFinish = onFinish;
        data.iParam = iParam;
        data.bStartMove = true;
        int newId = NewID();
        workerDic.Add(newId, data);
        return newId;
    }

    public void PauseMove(int id , bool bPause)
    {
        if( workerDic.ContainsKey(id) ) { 
            // Update skips paused entries, so their useTime does not count down.
            workerDic[id].bStartMove = !bPause;
        }
    }

    public void PauseMove(GameObject go, bool bPause)
    {
        int id = Find(go.transform);
        if (id != -1)
        {
            this.PauseMove(id, bPause);
        }
    }

    /// <summary>
    /// Recycles the entry without calling onFinish.
    /// </summary>
    public void StopMove( int id )
    {
        if (workerDic.ContainsKey(id))
        {
            workerDic[id].bStartMove = false;

            PoolsMgr.getInstance().RecycleOne(workerDic[id]);

            workerDic.Remove(id);
        }
    }

    public void StopMove(GameObject go) {
        int id = Find(go.transform);
        if (id != -1) {
            this.StopMove(id);
        }
    }

    void Update () {
        deltaTime = Time.deltaTime;
        enumerator = workerDic.GetEnumerator();

        _listData.Clear();
        // Removals and finish callbacks are collected in _listData and run after the loop, because
        // changing the dictionary would break the enumeration.
        for (int i=0; i < workerDic.Count; i++)
        {
            if( enumerator.MoveNext() )
            {
                tmpData = enumerator.Current.Value;
                if( tmpData.bStartMove )
                {
                    // Remaining time counts down only while an entry is moving. With endPos 1
                    // away, speed 2 and useTime 1 s, the object arrives after 0.5 s, waits there,
                    // and finishes when useTime drops below 0.
                    tmpData.useTime -= deltaTime;
                    // Unity's == null also holds for a destroyed transform, and such entries leave
                    // with no callback.
                    if ( tmpData.tfPlayer == null)
                    {
                        _listData.Add(enumerator.Current.Key);
                    }
                    else if ( tmpData.useTime < 0 )
                    {
                        _listData.Add(enumerator.Current.Key);
                        // Arrival depends on time, not distance: the snap puts the object exactly
                        // at endPos.
                        tmpData.tfPlayer.localPosition = tmpData.endPos;
                        tmpData.bStartMove = false;
                    }
                    else
                    {
                        // Constant speed toward endPos, stopping there. Speed 2 at 0.02 s moves
                        // 0.04 per frame.
                        tmpData.tfPlayer.localPosition = Vector3.MoveTowards(tmpData.tfPlayer.localPosition, tmpData.endPos, tmpData.speed * deltaTime);
                    }
            
                }
            }
                    
        }

        if (_listData.Count > 0)
        {
            for (int i = 0; i < _listData.Count; i++)
            {
                // An earlier finish callback may have stopped this entry already.
                if (!workerDic.TryGetValue(_listData[i], out tmpData))
                {
                    continue;
                }
                workerDic.Remove(_listData[i]);
                // Out of workerDic first, so the callback may start or stop moves, this one too.
                if (tmpData.tfPlayer != null && tmpData.onFinish != null)
                {
                    tmpData.onFinish(tmpData.tfPlayer.gameObject, tmpData.iParam);
                }
                // Cleared before recycling, so the pooled entry holds no reference to the moved
                // object.
                tmpData.tfPlayer = null;

                PoolsMgr.getInstance().RecycleOne(tmpData);
            }
        }
    }

    public delegate void MoveComplete(GameObject go, int iParam);

    /// <summary>
    /// Drops every entry without returning it to the pool or calling onFinish.
    /// </summary>
    public void ClearWorker()
    {
        workerDic.Clear();
    }
}
