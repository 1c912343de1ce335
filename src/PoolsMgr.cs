using System;
using System.Collections.Generic;

/// <summary>
/// A cell knows the pool it belongs to, so RecycleOne can return it there.
/// </summary>
public class PoolsCellBase
{
    public string poolName;
}

/// <summary>
/// Named pools of reusable cells.
/// </summary>
public class PoolsMgr
{
    private class Pool
    {
        public Func<PoolsCellBase> create;
        public Action<PoolsCellBase> onRecycle;
        public bool canGrow;
        public Stack<PoolsCellBase> free = new Stack<PoolsCellBase>();
    }

    private static PoolsMgr instance;

    private Dictionary<string, Pool> pools = new Dictionary<string, Pool>();

    public static PoolsMgr getInstance()
    {
        if (instance == null)
        {
            instance = new PoolsMgr();
        }
        return instance;
    }

    /// <summary>
    /// Makes count cells up front. A pool that already exists is kept as it is.
    /// </summary>
    public void InitPool(string name, Func<PoolsCellBase> create, Action<PoolsCellBase> onRecycle, int count, bool canGrow)
    {
        if (pools.ContainsKey(name))
        {
            return;
        }
        Pool pool = new Pool { create = create, onRecycle = onRecycle, canGrow = canGrow };
        pools.Add(name, pool);
        for (int i = 0; i < count; i++)
        {
            pool.free.Push(NewCell(name, pool));
        }
    }

    /// <summary>
    /// A free cell of the pool; when none is left, a new one if the pool can grow, else null.
    /// </summary>
    public PoolsCellBase GetOne(string name)
    {
        Pool pool = pools[name];
        if (pool.free.Count > 0)
        {
            return pool.free.Pop();
        }
        return pool.canGrow ? NewCell(name, pool) : null;
    }

    public void RecycleOne(PoolsCellBase cell)
    {
        Pool pool = pools[cell.poolName];
        if (pool.onRecycle != null)
        {
            pool.onRecycle(cell);
        }
        pool.free.Push(cell);
    }

    private PoolsCellBase NewCell(string name, Pool pool)
    {
        PoolsCellBase cell = pool.create();
        cell.poolName = name;
        return cell;
    }
}
