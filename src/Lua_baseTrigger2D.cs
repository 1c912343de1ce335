/*
 * Lets Lua attach handlers to the enter, stay and exit callbacks of a baseTrigger2D component:
 * each setter converts the Lua function to the matching delegate type, then uses the operation
 * code from LuaDelegation.checkDelegate to replace, add to, or remove from the delegate on that
 * component.
 */
using System;
using LuaInterface;
using SLua;
using UnityEngine;

public class Lua_baseTrigger2D : LuaObject
{
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_OnEnterCallBack(IntPtr l)
	{
		try {
			baseTrigger2D self = (baseTrigger2D)checkSelf(l);
			baseTrigger2D.OnCollisionEnter callBack;
			int op = LuaDelegation.checkDelegate(l, 2, out callBack);
			// Op 0 replaces any existing handlers, 1 chains the new one with +=, and 2 unhooks it
			// with -=; any other code leaves the delegate unchanged but still reports success.
			if (op == 0) {
				self.OnEnterCallBack = callBack;
			} else if (op == 1) {
				self.OnEnterCallBack += callBack;
			} else if (op == 2) {
				self.OnEnterCallBack -= callBack;
			}
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_OnStayCallBack(IntPtr l)
	{
		try {
			baseTrigger2D self = (baseTrigger2D)checkSelf(l);
			baseTrigger2D.OnCollisionStay callBack;
			int op = LuaDelegation.checkDelegate(l, 2, out callBack);
			if (op == 0) {
				self.OnStayCallBack = callBack;
			} else if (op == 1) {
				self.OnStayCallBack += callBack;
			} else if (op == 2) {
				self.OnStayCallBack -= callBack;
			}
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_OnExitCallBack(IntPtr l)
	{
		try {
			baseTrigger2D self = (baseTrigger2D)checkSelf(l);
			baseTrigger2D.OnCollisionExit callBack;
			int op = LuaDelegation.checkDelegate(l, 2, out callBack);
			if (op == 0) {
				self.OnExitCallBack = callBack;
			} else if (op == 1) {
				self.OnExitCallBack += callBack;
			} else if (op == 2) {
				self.OnExitCallBack -= callBack;
			}
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	public static void reg(IntPtr l)
	{
		getTypeTable(l, "baseTrigger2D");
		// With no getter given, Lua can assign these callbacks but not read them; true marks them
		// as instance members resolved on each component.
		addMember(l, "OnEnterCallBack", null, set_OnEnterCallBack, true);
		addMember(l, "OnStayCallBack", null, set_OnStayCallBack, true);
		addMember(l, "OnExitCallBack", null, set_OnExitCallBack, true);
		createTypeMetatable(l, null, typeof(baseTrigger2D), typeof(MonoBehaviour));
	}
}
