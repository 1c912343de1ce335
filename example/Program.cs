// The host's part, which Unity and SLua's binder do in the game: start a Lua state, register the
// three bindings, run the Lua script named on the command line, then step the player loop for the
// given number of frames (60 when none) or until Application.Quit.
using System;
using System.Threading;
using SLua;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- script.lua [frames]");
            return 2;
        }
        int frames = args.Length > 1 ? int.Parse(args[1]) : 60;
        using (LuaState state = new LuaState())
        {
            Lua_UnityEngine_RenderMode.reg(state.L);
            Lua_baseTrigger2D.reg(state.L);
            Lua_BarcodeCam.reg(state.L);
            try
            {
                state.doFile(args[0]);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
            for (int i = 0; i < frames && PlayerLoop.Frame(1f / 60); i++)
            {
                Thread.Sleep(1000 / 60);
            }
        }
        return 0;
    }
}
