// Stand-in for SLua's binding runtime (SLua, LuaInterface), on KeraLua's Lua 5.4, written from the
// callers in src/. Every bound function pushes true before its results, or false and a message;
// the Lua wrapper that registers it raises that message as a Lua error from Lua code, so no
// lua_error crosses a managed frame. C# objects go to Lua as userdata that keep the object.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using KeraLua;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr luaState);

    public static class LuaDLL
    {
        public static void lua_pop(IntPtr l, int n) { Lua.FromIntPtr(l).Pop(n); }
    }
}

namespace SLua
{
    using LuaInterface;

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }

    public class CustomLuaClassAttribute : Attribute { }

    public class CustomExLuaClassAttribute : Attribute { }

    public class LuaObject
    {
        const string Prelude = @"
local function check(ok, ...)
    if not ok then error((...), 0) end
    return ...
end
local function wrap(cf) return function(...) return check(cf(...)) end end
local function global(name, t)
    local g = _G
    for part, dot in string.gmatch(name, '([^.]+)(%.?)') do
        if dot == '' then
            if g[part] == nil then g[part] = t end
            return g[part]
        end
        if g[part] == nil then g[part] = {} end
        g = g[part]
    end
end
local function newtype(name) return global(name, {}), {}, {} end
local function closetype(cls, sprops, iprops, con, mt)
    mt.__index = function(u, k)
        local p = iprops[k]
        if p == nil then return cls[k] end
        if p.get == nil then error(k .. ' can only be set', 2) end
        return p.get(u)
    end
    mt.__newindex = function(u, k, v)
        local p = iprops[k]
        if p == nil or p.set == nil then error(k .. ' cannot be set', 2) end
        p.set(u, v)
    end
    local cmt = {
        __index = function(t, k) local p = sprops[k] if p and p.get then return p.get(t) end end,
        __newindex = function(t, k, v)
            local p = sprops[k]
            if p and p.set then p.set(t, v) else rawset(t, k, v) end
        end,
    }
    if con then cmt.__call = wrap(con) end
    setmetatable(cls, cmt)
end
return wrap, newtype, closetype, global";

        static readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        static int nextId;
        static readonly List<Delegate> keepAlive = new List<Delegate>();
        static readonly LuaFunction gc = Gc, eq = Eq, tostring = ToStr;

        /// <summary>Runs the prelude on a new state and keeps its helpers and the plain object metatable.</summary>
        internal static void init(Lua lua)
        {
            lua.DoString(Prelude);
            foreach (string name in new[] { "global", "closetype", "newtype", "wrap" })
                lua.SetField((int)LuaRegistry.Index, "slua." + name);
            newMetatable(lua);
            lua.SetField((int)LuaRegistry.Index, "slua.mt");
        }

        static void newMetatable(Lua lua)
        {
            lua.NewTable();
            lua.PushBoolean(true);
            lua.SetField(-2, "__cs");
            lua.PushCFunction(gc);
            lua.SetField(-2, "__gc");
            lua.PushCFunction(eq);
            lua.SetField(-2, "__eq");
            lua.PushCFunction(tostring);
            lua.SetField(-2, "__tostring");
        }

        static int Gc(IntPtr l)
        {
            lock (objects) objects.Remove(Marshal.ReadInt32(Lua.FromIntPtr(l).ToUserData(1)));
            return 0;
        }

        static int Eq(IntPtr l)
        {
            Lua lua = Lua.FromIntPtr(l);
            lua.PushBoolean(Equals(toObject(lua, 1), toObject(lua, 2)));
            return 1;
        }

        static int ToStr(IntPtr l)
        {
            Lua lua = Lua.FromIntPtr(l);
            lua.PushString(toObject(lua, 1)?.ToString() ?? "null");
            return 1;
        }

        static void helper(Lua lua, string name) { lua.GetField((int)LuaRegistry.Index, "slua." + name); }

        /// <summary>Pushes f wrapped so that its success flag becomes a Lua error or is dropped.</summary>
        static void pushWrapped(Lua lua, LuaCSFunction f)
        {
            helper(lua, "wrap");
            pushFunction(lua, f);
            lua.Call(1, 1);
        }

        static void pushFunction(Lua lua, LuaCSFunction f)
        {
            LuaFunction cf = new LuaFunction(f);
            lock (keepAlive) keepAlive.Add(cf);
            lua.PushCFunction(cf);
        }

        /// <summary>Pushes the class table under its global name, then its static and instance property tables.</summary>
        public static void getTypeTable(IntPtr l, string name)
        {
            Lua lua = Lua.FromIntPtr(l);
            helper(lua, "newtype");
            lua.PushString(name);
            lua.Call(1, 3);
        }

        public static void addMember(IntPtr l, LuaCSFunction f)
        {
            string name = f.Method.Name;
            if (name.EndsWith("_s")) name = name.Substring(0, name.Length - 2);
            Lua lua = Lua.FromIntPtr(l);
            pushWrapped(lua, f);
            // Every method, static or not, goes into the class table, which instance lookups fall
            // back to; SLua's addMember puts names ending in _s on the class table and the rest on
            // the instance table.
            lua.SetField(-4, name);
        }

        public static void addMember(IntPtr l, string name, LuaCSFunction get, LuaCSFunction set, bool instance)
        {
            Lua lua = Lua.FromIntPtr(l);
            lua.NewTable();
            if (get != null)
            {
                pushWrapped(lua, get);
                lua.SetField(-2, "get");
            }
            if (set != null)
            {
                pushWrapped(lua, set);
                lua.SetField(-2, "set");
            }
            lua.SetField(instance ? -2 : -3, name);
        }

        /// <summary>Closes the type that getTypeTable started and records the metatable for its objects.</summary>
        public static void createTypeMetatable(IntPtr l, LuaCSFunction con, Type self, Type parent)
        {
            Lua lua = Lua.FromIntPtr(l);
            // parent is ignored, so the new class table gets no link to its base class's members,
            // unlike SLua, which chains the new type to its parent's; push only falls back to a
            // base type's metatable when the exact type has none registered.
            helper(lua, "closetype");
            lua.Insert(-4);
            if (con == null) lua.PushNil(); else pushFunction(lua, con);
            newMetatable(lua);
            lua.PushCopy(-1);
            lua.SetField((int)LuaRegistry.Index, "slua.mt." + self.FullName);
            lua.Call(5, 0);
        }

        /// <summary>Pushes the table under the dotted global name, made if it is not there.</summary>
        public static void getEnumTable(IntPtr l, string name)
        {
            Lua lua = Lua.FromIntPtr(l);
            helper(lua, "global");
            lua.PushString(name);
            lua.NewTable();
            lua.Call(2, 1);
        }

        public static void addMember(IntPtr l, int value, string name)
        {
            Lua lua = Lua.FromIntPtr(l);
            lua.PushInteger(value);
            lua.SetField(-2, name);
        }

        public static object checkSelf(IntPtr l)
        {
            object self = toObject(Lua.FromIntPtr(l), 1);
            if (self == null) throw new ArgumentException("self is not an object");
            return self;
        }

        public static bool checkType(IntPtr l, int p, out string v)
        {
            Lua lua = Lua.FromIntPtr(l);
            if (lua.Type(p) != LuaType.String && lua.Type(p) != LuaType.Nil) throw mismatch(lua, p, "string");
            v = lua.ToString(p, false);
            return true;
        }

        public static bool checkType(IntPtr l, int p, out int v)
        {
            Lua lua = Lua.FromIntPtr(l);
            double d = lua.ToNumber(p);
            if (lua.Type(p) != LuaType.Number || d != Math.Floor(d)) throw mismatch(lua, p, "integer");
            v = (int)d;
            return true;
        }

        public static bool checkType(IntPtr l, int p, out bool v)
        {
            Lua lua = Lua.FromIntPtr(l);
            if (lua.Type(p) != LuaType.Boolean) throw mismatch(lua, p, "boolean");
            v = lua.ToBoolean(p);
            return true;
        }

        public static bool checkType<T>(IntPtr l, int p, out T v)
        {
            Lua lua = Lua.FromIntPtr(l);
            object o = toObject(lua, p);
            if (lua.Type(p) == LuaType.Nil) o = default(T);
            else if (!(o is T)) throw mismatch(lua, p, typeof(T).Name);
            v = (T)o;
            return true;
        }

        static Exception mismatch(Lua lua, int p, string expected)
        {
            return new ArgumentException("argument " + p + " expects " + expected + ", got " + lua.TypeName(p));
        }

        public static void pushValue(IntPtr l, bool v) { push(Lua.FromIntPtr(l), v); }
        public static void pushValue(IntPtr l, int v) { push(Lua.FromIntPtr(l), v); }
        public static void pushValue(IntPtr l, string v) { push(Lua.FromIntPtr(l), v); }
        public static void pushValue(IntPtr l, UnityEngine.Object v) { push(Lua.FromIntPtr(l), v); }
        public static void pushValue(IntPtr l, object v) { push(Lua.FromIntPtr(l), v); }

        public static int error(IntPtr l, Exception e)
        {
            Lua lua = Lua.FromIntPtr(l);
            lua.PushBoolean(false);
            lua.PushString(e.Message);
            return 2;
        }

        /// <summary>Pushes o as a Lua value; a null or destroyed UnityEngine.Object goes as nil.</summary>
        internal static void push(Lua lua, object o)
        {
            if (o == null || (o is UnityEngine.Object uo && uo == null)) lua.PushNil();
            else if (o is bool b) lua.PushBoolean(b);
            else if (o is int i) lua.PushInteger(i);
            else if (o is float || o is double) lua.PushNumber(Convert.ToDouble(o));
            else if (o is string s) lua.PushString(s);
            else
            {
                int id;
                lock (objects)
                {
                    id = ++nextId;
                    objects[id] = o;
                }
                // Each push makes a new userdata with a new id, even for an object already in Lua,
                // so two pushes of one object are not rawequal and only __eq makes them equal;
                // SLua's object cache hands back the same userdata for the same object.
                Marshal.WriteInt32(lua.NewUserData(sizeof(int)), id);
                // The metatable of the type, or of its nearest bound base, or the plain one.
                for (Type t = o.GetType(); ; t = t.BaseType)
                {
                    string key = t == null ? "slua.mt" : "slua.mt." + t.FullName;
                    if (lua.GetField((int)LuaRegistry.Index, key) == LuaType.Table) break;
                    lua.Pop(1);
                }
                lua.SetMetaTable(-2);
            }
        }

        /// <summary>The object a userdata of this stand-in keeps, or null for any other value.</summary>
        internal static object toObject(Lua lua, int p)
        {
            if (lua.Type(p) != LuaType.UserData || !lua.GetMetaTable(p)) return null;
            bool ours = lua.GetField(-1, "__cs") == LuaType.Boolean;
            lua.Pop(2);
            if (!ours) return null;
            lock (objects) return objects[Marshal.ReadInt32(lua.ToUserData(p))];
        }

        /// <summary>A Lua value as C#: nil, boolean, number (double), string or kept object.</summary>
        internal static object toValue(Lua lua, int p)
        {
            switch (lua.Type(p))
            {
                case LuaType.Boolean: return lua.ToBoolean(p);
                case LuaType.Number: return lua.ToNumber(p);
                case LuaType.String: return lua.ToString(p, false);
                default: return toObject(lua, p);
            }
        }
    }
}
