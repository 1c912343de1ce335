// Stand-in for SLua's LuaState (SLua): a KeraLua Lua 5.4 state that the host starts and runs
// scripts on, with the calls UIManager makes into it.
using System;
using System.IO;
using KeraLua;

namespace SLua
{
    public class LuaState : IDisposable
    {
        public static LuaState main;
        readonly Lua lua = new Lua();

        public LuaState()
        {
            LuaObject.init(lua);
            main = this;
        }

        public IntPtr L { get { return lua.Handle; } }

        /// <summary>Runs a chunk and returns its first result; a Lua error throws.</summary>
        public object doString(string chunk, string chunkName = "chunk")
        {
            int top = lua.GetTop();
            if (lua.LoadString(chunk, chunkName) != LuaStatus.OK) throw pop(top);
            return call(top, 0);
        }

        public object doFile(string path)
        {
            return doString(File.ReadAllText(path), "@" + path);
        }

        /// <summary>A global, read or set as a C# value.</summary>
        public object this[string name]
        {
            get
            {
                lua.GetGlobal(name);
                object v = LuaObject.toValue(lua, -1);
                lua.Pop(1);
                return v;
            }
            set
            {
                LuaObject.push(lua, value);
                lua.SetGlobal(name);
            }
        }

        /// <summary>Calls table.method(table, args...) on the global table; a Lua error throws.</summary>
        public object callMethod(string table, string method, params object[] args)
        {
            int top = lua.GetTop();
            lua.GetGlobal(table);
            lua.GetField(-1, method);
            lua.Insert(-2);
            foreach (object a in args) LuaObject.push(lua, a);
            return call(top, args.Length + 1);
        }

        object call(int top, int nargs)
        {
            if (lua.PCall(nargs, 1, 0) != LuaStatus.OK) throw pop(top);
            object result = LuaObject.toValue(lua, -1);
            lua.SetTop(top);
            return result;
        }

        Exception pop(int top)
        {
            string message = lua.ToString(-1, false);
            lua.SetTop(top);
            return new Exception(message);
        }

        public void Dispose()
        {
            if (main == this) main = null;
            LuaDelegation.drop(lua.Handle);
            lua.Close();
        }
    }
}
