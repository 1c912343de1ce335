// Stand-in for SLua's LuaDelegation (SLua): turns a Lua function, or {"+=", f} / {"-=", f}, into a
// C# delegate. The same Lua function always gives the same delegate, so removing works; an error
// inside the Lua function is logged, not thrown.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using KeraLua;

namespace SLua
{
    public class LuaDelegation
    {
        static readonly Dictionary<(IntPtr, IntPtr, Type), Delegate> made = new Dictionary<(IntPtr, IntPtr, Type), Delegate>();

        /// <summary>Returns 0 for a plain function (replace), 1 for "+=" (add) and 2 for "-=" (remove).</summary>
        public static int checkDelegate<T>(IntPtr l, int p, out T ua) where T : Delegate
        {
            Lua lua = Lua.FromIntPtr(l);
            int op = 0;
            if (lua.Type(p) == LuaType.Table)
            {
                lua.RawGetInteger(p, 1);
                string opName = lua.ToString(-1, false);
                lua.Pop(1);
                op = opName == "+=" ? 1 : opName == "-=" ? 2 : -1;
                if (op < 0) throw new ArgumentException("argument " + p + " expects {\"+=\", f} or {\"-=\", f}");
                lua.RawGetInteger(p, 2);
            }
            else
            {
                lua.PushCopy(p);
            }
            ua = null;
            if (lua.Type(-1) == LuaType.Nil)
            {
                lua.Pop(1);
                return op;
            }
            if (lua.Type(-1) != LuaType.Function)
            {
                lua.Pop(1);
                throw new ArgumentException("argument " + p + " expects a function");
            }
            Lua main = lua.MainThread;
            var key = (main.Handle, lua.ToPointer(-1), typeof(T));
            lock (made)
            {
                Delegate d;
                if (made.TryGetValue(key, out d))
                {
                    lua.Pop(1);
                }
                else
                {
                    d = make<T>(main, lua.Ref(LuaRegistry.Index));
                    made[key] = d;
                }
                ua = (T)d;
            }
            return op;
        }

        /// <summary>Forgets the delegates of a closed state, whose function addresses may come again.</summary>
        internal static void drop(IntPtr main)
        {
            lock (made)
                foreach (var key in made.Keys.Where(k => k.Item1 == main).ToList()) made.Remove(key);
        }

        static T make<T>(Lua main, int fn) where T : Delegate
        {
            ParameterExpression[] ps = typeof(T).GetMethod("Invoke").GetParameters()
                .Select(x => Expression.Parameter(x.ParameterType)).ToArray();
            Action<object[]> call = args =>
            {
                int top = main.GetTop();
                main.RawGetInteger(LuaRegistry.Index, fn);
                foreach (object a in args) LuaObject.push(main, a);
                if (main.PCall(args.Length, 0, 0) != LuaStatus.OK) UnityEngine.Debug.LogError(main.ToString(-1, false));
                main.SetTop(top);
            };
            Expression args = Expression.NewArrayInit(typeof(object), ps.Select(x => Expression.Convert(x, typeof(object))));
            return Expression.Lambda<T>(Expression.Invoke(Expression.Constant(call), args), ps).Compile();
        }
    }
}
