/*
 * Exposes UnityEngine.RenderMode to Lua as a named enum table with members numbered 0 to 2.
 */
using System;
using LuaInterface;
using UnityEngine;
using SLua;

public class Lua_UnityEngine_RenderMode : SLua.LuaObject {
	public static void reg(IntPtr l) {
		SLua.LuaObject.getEnumTable(l, "UnityEngine.RenderMode");
		SLua.LuaObject.addMember(l, 0, "ScreenSpaceOverlay");
		SLua.LuaObject.addMember(l, 1, "ScreenSpaceCamera");
		SLua.LuaObject.addMember(l, 2, "WorldSpace");
		// Pops the enum table off the Lua stack once all three members are added.
		LuaDLL.lua_pop(l, 1);
	}
}
