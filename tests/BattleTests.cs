// Hex map, flight, skill hit, battle presses, PVP moves and the ball.
using System.Collections.Generic;
using SLua;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BattleTests
{
    static void Frames(int n, float dt)
    {
        for (int i = 0; i < n; i++) PlayerLoop.Frame(dt);
    }

    [Fact]
    public void HexMapStepsOwnersAndBounds()
    {
        AStarMap map = new AStarMap();
        map.InitMapConfig(5, 5);
        Assert.Equal(new Vector3Int(1, -4, 3), map.getCube(17));
        Assert.Equal(2, map.getSteps(12, 22));
        Assert.Equal(999, map.getSteps(12, 25));
        Assert.True(map.isOutSide(new Vector3Int(-2, 3, 3)));
        Assert.False(map.isOutSide(new Vector3Int(-1, -2, 3)));
        map.setCubeOwner(3, 9);
        map.setCubeOwner(4, 9);
        Assert.Equal(0, map.getMapOwner(3));
        Assert.Equal(9, map.getMapOwner(4));
    }

    [Fact]
    public void HexStepBreaksTiesByCampAndSkipsTakenOrOutsideCells()
    {
        AStarMap map = new AStarMap();
        map.InitMapConfig(5, 5);
        // From 12 toward 22, cells 16 and 17 are both one step away.
        Assert.Equal(16, map.moveStepByAStar(12, 22, 1));
        Assert.Equal(17, map.moveStepByAStar(12, 22, 2));
        map.setCubeOwner(16, 7);
        Assert.Equal(17, map.moveStepByAStar(12, 22, 1));
        // Corner 0 has only 1 and 5 inside the grid.
        map.setCubeOwner(1, 8);
        Assert.Equal(5, map.moveStepByAStar(0, 24, 1));
        map.setCubeOwner(5, 6);
        Assert.Equal(-1, map.moveStepByAStar(0, 24, 1));
    }

    static Battle2DMove NewMove(Battle2DMoveManager mgr, Battle2DMove.MoveType type, Vector3 dest, float fixTime)
    {
        Battle2DMove move = mgr.AddMoveObj();
        move.transform = new GameObject("fly").transform;
        move.moveType = type;
        move.destination = dest;
        move.fixTime = fixTime;
        return move;
    }

    [Fact]
    public void FlightsReachTheirEndsAndFinishOnce()
    {
        Battle2DMoveManager mgr = new GameObject("moves").AddComponent<Battle2DMoveManager>();
        int finished = 0;
        Battle2DMove straight = NewMove(mgr, Battle2DMove.MoveType.Straight, new Vector3(4, 2, 0), 1);
        Battle2DMove bezier = NewMove(mgr, Battle2DMove.MoveType.Bezier, new Vector3(4, 0, 0), 1);
        Battle2DMove forward = NewMove(mgr, Battle2DMove.MoveType.MoveByForward, Vector3.zero, 1);
        forward.speed = 2;
        forward.transform.localEulerAngles = new Vector3(0, 0, 90);
        foreach (Battle2DMove m in mgr.moveList)
        {
            m.onFinish = go => finished++;
            m.DoMove();
        }
        Frames(2, 0.25f);
        Assert.Equal(2f, straight.transform.position.x, 4);
        Frames(8, 0.25f);
        Assert.Equal(3, finished);
        Assert.Equal(new Vector3(4, 2, 0), straight.transform.position);
        Assert.Equal(new Vector3(4, 0, 0), bezier.transform.position);
        // The end test comes before the step, so a forward move takes one step past fixTime.
        Assert.Equal(2.5f, forward.transform.position.y, 4);

        mgr.DelayDelMoveObj(straight);
        mgr.DelMoveObj(bezier);
        Frames(1, 0.25f);
        Assert.Equal(new List<Battle2DMove> { forward }, mgr.moveList);

        // The auto control point lies between the ends wherever the move starts.
        Battle2DMove away = NewMove(mgr, Battle2DMove.MoveType.Bezier, new Vector3(14, 0, 0), 1);
        away.transform.position = new Vector3(10, 0, 0);
        away.point2 = away.destination;
        away.DoMove();
        Frames(2, 0.25f);
        Assert.Equal(12.75f, away.transform.position.x, 4);
    }

    [Fact]
    public void WithoutFixTimeDistanceOverSpeedSetsTheDuration()
    {
        Battle2DMoveManager mgr = new GameObject("moves").AddComponent<Battle2DMoveManager>();
        Battle2DMove move = NewMove(mgr, Battle2DMove.MoveType.Straight, new Vector3(3, 0, 0), -1);
        move.DoMove();
        Frames(10, 0.5f);
        Assert.Equal(1.5f, move.transform.position.x, 4);
    }

    [Fact]
    public void SkillHitsTheMonsterWhileItsBoxOverlaps()
    {
        Battle2DMoveManager mgr = new GameObject("moves").AddComponent<Battle2DMoveManager>();
        Battle2DMove move = NewMove(mgr, Battle2DMove.MoveType.Straight, new Vector3(10, 0, 0), 1);
        GameObject monster = new GameObject("monster");
        monster.transform.localPosition = new Vector3(5, 0, 0);
        List<GameObject> hits = new List<GameObject>();
        move.bSkill = true;
        move.rangeX = 2;
        move.rangeY = 1;
        move.monsterSize = new Vector2(2, 2);
        move.onSkillDamageCallBack = go => hits.Add(go);
        move.SetMonsterGo(monster);
        move.SetRotation();
        move.DoMove();
        Frames(10, 0.1f);
        // The skill stands at x = 1, 2, ... 10; only 3 to 7 overlap the box around 5.
        Assert.Equal(5, hits.Count);
        Assert.All(hits, go => Assert.Same(move.transform.gameObject, go));
    }

    [Fact]
    public void SkillBoxesThatOnlyTouchMissAndRangeYZeroUsesTheCircle()
    {
        Battle2DMove move = new Battle2DMove();
        move.transform = new GameObject("skill").transform;
        move.destination = new Vector3(0, 5, 0);
        GameObject monster = new GameObject("monster");
        int hits = 0;
        move.onSkillDamageCallBack = go => hits++;
        move.SetMonsterGo(monster);

        move.rangeX = 2;
        move.rangeY = 2;
        move.SetRotation();
        move.monsterSize = new Vector2(2, 1);
        monster.transform.localPosition = new Vector3(0, 2.5f, 0);
        move.GetMonsterInRange();
        Assert.Equal(0, hits);

        move.rangeY = 0;
        move.SetRotation();
        monster.transform.localPosition = new Vector3(0, 1.5f, 0);
        move.GetMonsterInRange();
        Assert.Equal(1, hits);
    }

    [Fact]
    public void PressesReachLuaAndReleaseReportsTheUI()
    {
        using (LuaState state = new LuaState())
        {
            state.doString(@"Battle = { calls = {} }
                function Battle:ClickScreen(s, i) table.insert(self.calls, 'down') end
                function Battle:ClickUpScreen(s, i) table.insert(self.calls, 'up' .. i) end");
            BattleManager battle = BattleManager.getInstance();
            Input.mousePosition = new Vector3(3, 4, 0);
            Input.SetMouseButton(0, true);
            Frames(2, 0.02f);
            Assert.Equal(new Vector3(3, 4, 1), battle.GetMousePosition());
            EventSystem.current.pointerOverGameObject = true;
            Frames(1, 0.02f);
            Input.SetMouseButton(0, false);
            Frames(1, 0.02f);
            EventSystem.current.pointerOverGameObject = false;
            Input.SetMouseButton(0, true);
            Frames(1, 0.02f);
            Input.SetMouseButton(0, false);
            Frames(1, 0.02f);
            Assert.Equal("down,down,up1,down,up0", state.doString("return table.concat(Battle.calls, ',')"));
            battle.Reset();
            Assert.Equal(Vector3.zero, battle.GetMousePosition());
        }
    }

    [Fact]
    public void PvpMoveSnapsToEndAndCallsOnFinishOnce()
    {
        BattlePVPManager pvp = BattlePVPManager.getInstance();
        pvp.ClearWorker();
        GameObject go = new GameObject("runner");
        List<int> finished = new List<int>();
        pvp.StartMove(go, new Vector3(10, 0, 0), 2, 1, (g, i) => { Assert.Same(go, g); finished.Add(i); }, 7);
        Frames(2, 0.25f);
        Assert.Equal(1f, go.transform.localPosition.x, 4);
        Frames(5, 0.25f);
        Assert.Equal(new Vector3(10, 0, 0), go.transform.localPosition);
        Assert.Equal(new List<int> { 7 }, finished);

        // A finish callback may stop another move and chain the next one on its own object.
        GameObject other = new GameObject("other");
        pvp.StartMove(go, Vector3.zero, 20, 0.25f, (g, i) =>
        {
            finished.Add(i);
            pvp.StopMove(other);
            pvp.StopMove(g);
            pvp.StartMove(g, new Vector3(10, 0, 0), 20, 0.25f, (g2, i2) => finished.Add(i2), 9);
        }, 8);
        pvp.StartMove(other, new Vector3(10, 0, 0), 2, 5, null, 0);
        Frames(6, 0.25f);
        Assert.Equal(new List<int> { 7, 8, 9 }, finished);
        Assert.Equal(new Vector3(10, 0, 0), go.transform.localPosition);
        Assert.Equal(1f, other.transform.localPosition.x, 4);
    }

    [Fact]
    public void PvpPauseKeepsTimeStopAndDestroyDropWithoutFinish()
    {
        BattlePVPManager pvp = BattlePVPManager.getInstance();
        pvp.ClearWorker();
        GameObject paused = new GameObject("paused"), stopped = new GameObject("stopped"), gone = new GameObject("gone");
        int finished = 0;
        int id = pvp.StartMove(paused, new Vector3(10, 0, 0), 2, 1, (g, i) => finished++, 0);
        pvp.StartMove(stopped, new Vector3(10, 0, 0), 2, 1, (g, i) => finished++, 0);
        pvp.StartMove(gone, new Vector3(10, 0, 0), 2, 1, (g, i) => finished++, 0);
        pvp.PauseMove(id, true);
        pvp.StopMove(stopped);
        Object.Destroy(gone);
        Frames(8, 0.25f);
        Assert.Equal(Vector3.zero, paused.transform.localPosition);
        Assert.Equal(Vector3.zero, stopped.transform.localPosition);
        Assert.Equal(0, finished);
        pvp.PauseMove(paused, false);
        Frames(4, 0.25f);
        Assert.Equal(0, finished);
        Frames(1, 0.25f);
        Assert.Equal(1, finished);
    }

    [Fact]
    public void BallMovesByVelocityHoldsOnStopAndForbidsTriggers()
    {
        GameObject go = new GameObject("ball");
        ball b = go.AddComponent<ball>();
        List<string> seen = new List<string>();
        b.OnEnterCallBack = g => seen.Add("enter " + g.name);
        b.OnStayCallBack = g => seen.Add("stay " + g.name);
        b.OnExitCallBack = g => seen.Add("exit " + g.name);
        Frames(1, 0.02f);
        b.SetVelocity(new Vector2(0, 2), 3);
        Frames(2, 0.02f);
        Assert.Equal(0.24f, go.transform.position.y, 4);
        b.StopMove();
        Frames(2, 0.02f);
        Assert.Equal(0.24f, go.transform.position.y, 4);
        // A velocity set before the first frame survives Start.
        GameObject early = new GameObject("early");
        early.AddComponent<ball>().SetVelocity(new Vector2(0, 2), 3);
        Frames(2, 0.02f);
        Assert.Equal(0.24f, early.transform.position.y, 4);

        Collider2D other = new GameObject("wall").AddComponent<CircleCollider2D>();
        go.SendMessage("OnTriggerEnter2D", other);
        go.SendMessage("OnTriggerStay2D", other);
        b.SetForbidTrigger(true);
        go.SendMessage("OnTriggerExit2D", other);
        Assert.Equal(new List<string> { "enter wall", "stay wall" }, seen);
    }
}
