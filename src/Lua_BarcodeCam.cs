/*
 * Exposes BarcodeCam to Lua through SLua: each callback reads its arguments off the Lua stack with
 * checkType, forwards them to BarcodeCam, and pushes a leading true followed by any result,
 * returning how many values it pushed. Some calls go to static members of BarcodeCam, while
 * others, including the Lastresult and isNeedLoadPic properties, go to the shared
 * Singleton<BarcodeCam> instance instead of any Lua-side object, so every Lua caller sees the same
 * state. Any exception is caught and passed to error rather than left to unwind into the Lua
 * runtime. reg publishes all of these callbacks under the Lua name BarcodeCam.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using SLua;
using UnityEngine;
using UnityEngine.UI;
using Utils;

/// <summary>
/// Holds only static callbacks and keeps no state of its own; all state lives in BarcodeCam statics
/// or its singleton.
/// </summary>
public class Lua_BarcodeCam : LuaObject
{
	/// <summary>
	/// Builds a new BarcodeCam when Lua calls the type, but the accessors below that use
	/// Singleton&lt;BarcodeCam&gt;.getInstance() never look at the object made here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int constructor(IntPtr l)
	{
		try {
			BarcodeCam cam = new BarcodeCam();
			pushValue(l, true);
			// The cast to UnityEngine.Object picks the pushValue overload for Unity objects rather
			// than the plain object one.
			pushValue(l, (UnityEngine.Object)cam);
			// Two values go back: the success flag, then the new object.
			return 2;
		} catch (Exception e) {
			// error reports the exception to Lua, so it does not escape into the native caller of
			// this callback.
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int GetOriginTexLength_s(IntPtr l)
	{
		try {
			// Goes through the singleton, so the length reflects whatever the shared instance
			// currently holds.
			int length = Singleton<BarcodeCam>.getInstance().GetOriginTexLength();
			pushValue(l, true);
			pushValue(l, length);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ClearOriginTex_s(IntPtr l)
	{
		try {
			Singleton<BarcodeCam>.getInstance().ClearOriginTex();
			pushValue(l, true);
			// Only the success flag is returned because ClearOriginTex yields no value.
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int CheckIsNeedDownLoad_s(IntPtr l)
	{
		try {
			BarcodeCam cam = Singleton<BarcodeCam>.getInstance();
			string path;
			// The path is read from slot 2; slot 1 is not read by this wrapper.
			checkType(l, 2, out path);
			// The answer comes straight from the singleton's CheckIsNeedDownLoad and is pushed
			// after the flag.
			bool needDownLoad = cam.CheckIsNeedDownLoad(path);
			pushValue(l, true);
			pushValue(l, needDownLoad);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int InitParam_s(IntPtr l)
	{
		try {
			BarcodeCam cam = Singleton<BarcodeCam>.getInstance();
			string nowPlatform;
			// As with the other singleton calls here, the argument sits in slot 2.
			checkType(l, 2, out nowPlatform);
			cam.InitParam(nowPlatform);
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ChangeShareUrl_s(IntPtr l)
	{
		try {
			BarcodeCam cam = Singleton<BarcodeCam>.getInstance();
			string nowPlatform;
			checkType(l, 2, out nowPlatform);
			bool isInit;
			// isInit is the third stack value and is passed unchanged alongside the platform
			// string.
			checkType(l, 3, out isInit);
			cam.ChangeShareUrl(nowPlatform, isInit);
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddShareUrl_s(IntPtr l)
	{
		try {
			BarcodeCam cam = Singleton<BarcodeCam>.getInstance();
			string newUrl;
			checkType(l, 2, out newUrl);
			// The new URL is handed over as is; this wrapper does no checking of its content.
			cam.AddShareUrl(newUrl);
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int LoadUrlPic_s(IntPtr l)
	{
		try {
			// Takes no arguments; it acts on whatever the singleton already holds.
			Singleton<BarcodeCam>.getInstance().LoadUrlPic();
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddPicSizeData_s(IntPtr l)
	{
		try {
			BarcodeCam cam = Singleton<BarcodeCam>.getInstance();
			string newUrl;
			checkType(l, 2, out newUrl);
			int height;
			checkType(l, 3, out height);
			int width;
			checkType(l, 4, out width);
			int x;
			checkType(l, 5, out x);
			int y;
			checkType(l, 6, out y);
			int picHeight;
			checkType(l, 7, out picHeight);
			int picWidth;
			checkType(l, 8, out picWidth);
			// Lua must pass url, height, width, x, y, picHeight, picWidth in slots 2 to 8 in
			// exactly this order; since all six numbers are ints, a swapped pair still passes
			// checkType and reaches AddPicSizeData unnoticed.
			cam.AddPicSizeData(newUrl, height, width, x, y, picHeight, picWidth);
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int GetPicListLenth_s(IntPtr l)
	{
		try {
			// A static call, so no instance is fetched and nothing is read from the stack.
			int length = BarcodeCam.GetPicListLenth();
			pushValue(l, true);
			pushValue(l, length);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int GetSharePic_s(IntPtr l)
	{
		try {
			int num;
			// Unlike the singleton wrappers above, the static wrappers read their first argument
			// from slot 1.
			checkType(l, 1, out num);
			string pic = BarcodeCam.GetSharePic(num);
			pushValue(l, true);
			pushValue(l, pic);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int GetLocalQriPic_s(IntPtr l)
	{
		try {
			string localPath;
			checkType(l, 1, out localPath);
			// The enumerator is handed back to Lua as a plain object; nothing in this wrapper
			// steps through it, so the caller must run it for any work to happen.
			IEnumerator routine = BarcodeCam.GetLocalQriPic(localPath);
			pushValue(l, true);
			pushValue(l, (object)routine);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int GernarateQriCode_s(IntPtr l)
	{
		try {
			int num;
			checkType(l, 1, out num);
			// num from slot 1 goes to GernarateQriCode unchanged; only the success flag comes
			// back.
			BarcodeCam.GernarateQriCode(num);
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int MergePic_s(IntPtr l)
	{
		try {
			bool haveSmall;
			// haveSmall and changePath come from slots 1 and 2 in that order and are passed
			// straight through.
			checkType(l, 1, out haveSmall);
			bool changePath;
			checkType(l, 2, out changePath);
			BarcodeCam.MergePic(haveSmall, changePath);
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int LoadPic_s(IntPtr l)
	{
		try {
			string path;
			checkType(l, 1, out path);
			string userId;
			checkType(l, 2, out userId);
			string rootIp;
			checkType(l, 3, out rootIp);
			// path, userId and rootIp are read from slots 1 to 3; as with GetLocalQriPic, the
			// returned enumerator is passed to Lua without being run here.
			IEnumerator routine = BarcodeCam.LoadPic(path, userId, rootIp);
			pushValue(l, true);
			pushValue(l, (object)routine);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetQRIToUITexture_s(IntPtr l)
	{
		try {
			Transform obj;
			// checkType<Transform> requires a Transform in slot 1 before SetQRIToUITexture runs.
			checkType<Transform>(l, 1, out obj);
			BarcodeCam.SetQRIToUITexture(obj);
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetQRIToUITexture2_s(IntPtr l)
	{
		try {
			Transform obj;
			checkType<Transform>(l, 1, out obj);
			// Same argument handling as SetQRIToUITexture; only the BarcodeCam method called
			// differs.
			BarcodeCam.SetQRIToUITexture2(obj);
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_encoded(IntPtr l)
	{
		try {
			pushValue(l, true);
			// encoded is a static field, so every Lua reader and writer shares one value.
			pushValue(l, (UnityEngine.Object)BarcodeCam.encoded);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_encoded(IntPtr l)
	{
		try {
			Texture2D value;
			// The new value is read from slot 2.
			checkType<Texture2D>(l, 2, out value);
			BarcodeCam.encoded = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_headUrl(IntPtr l)
	{
		try {
			pushValue(l, true);
			// headUrl is static, so a change made here is seen by all callers.
			pushValue(l, BarcodeCam.headUrl);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_headUrl(IntPtr l)
	{
		try {
			string value;
			checkType(l, 2, out value);
			BarcodeCam.headUrl = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_headTex(IntPtr l)
	{
		try {
			pushValue(l, true);
			pushValue(l, (UnityEngine.Object)BarcodeCam.headTex);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_headTex(IntPtr l)
	{
		try {
			Texture2D value;
			checkType<Texture2D>(l, 2, out value);
			// Assigning replaces the shared static texture for every user of BarcodeCam.
			BarcodeCam.headTex = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_qriPath(IntPtr l)
	{
		try {
			pushValue(l, true);
			pushValue(l, BarcodeCam.qriPath);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_qriPath(IntPtr l)
	{
		try {
			string value;
			checkType(l, 2, out value);
			// qriPath is static and shared in the same way as headUrl.
			BarcodeCam.qriPath = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_Testencoded(IntPtr l)
	{
		try {
			pushValue(l, true);
			pushValue(l, (UnityEngine.Object)BarcodeCam.Testencoded);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_Testencoded(IntPtr l)
	{
		try {
			Texture2D value;
			checkType<Texture2D>(l, 2, out value);
			// Replaces the static Testencoded texture in the same way as set_encoded.
			BarcodeCam.Testencoded = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_Lastresult(IntPtr l)
	{
		try {
			// Lastresult is an instance member, so it is read from the singleton, not from any
			// object Lua may hold.
			BarcodeCam cam = Singleton<BarcodeCam>.getInstance();
			pushValue(l, true);
			pushValue(l, cam.Lastresult);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_Lastresult(IntPtr l)
	{
		try {
			BarcodeCam cam = Singleton<BarcodeCam>.getInstance();
			string value;
			checkType(l, 2, out value);
			// The write lands on the singleton, so it is seen by every later get_Lastresult call.
			cam.Lastresult = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_userId(IntPtr l)
	{
		try {
			pushValue(l, true);
			pushValue(l, BarcodeCam.userId);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_userId(IntPtr l)
	{
		try {
			string value;
			checkType(l, 2, out value);
			// userId is a static field shared by all callers.
			BarcodeCam.userId = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_SharePicList(IntPtr l)
	{
		try {
			pushValue(l, true);
			// The list goes to Lua as an object reference rather than as the result of a
			// BarcodeCam call.
			pushValue(l, (object)BarcodeCam.SharePicList);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_SharePicList(IntPtr l)
	{
		try {
			List<string> value;
			checkType<List<string>>(l, 2, out value);
			// Replaces the whole static list with the one from Lua; its items are not merged into
			// the old list.
			BarcodeCam.SharePicList = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_s(IntPtr l)
	{
		try {
			pushValue(l, true);
			pushValue(l, (UnityEngine.Object)BarcodeCam.s);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_s(IntPtr l)
	{
		try {
			RawImage value;
			checkType<RawImage>(l, 2, out value);
			BarcodeCam.s = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_isNeedLoadPic(IntPtr l)
	{
		try {
			BarcodeCam cam = Singleton<BarcodeCam>.getInstance();
			pushValue(l, true);
			// Like Lastresult, this instance flag is read through the singleton.
			pushValue(l, cam.isNeedLoadPic);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_isNeedLoadPic(IntPtr l)
	{
		try {
			BarcodeCam cam = Singleton<BarcodeCam>.getInstance();
			bool value;
			checkType(l, 2, out value);
			// Sets the singleton's flag, so every reader of isNeedLoadPic sees the new value.
			cam.isNeedLoadPic = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	/// <summary>
	/// Registration must begin with getTypeTable, so that addMember has a table to fill, and end
	/// with createTypeMetatable, which completes the type.
	/// </summary>
	public static void reg(IntPtr l)
	{
		getTypeTable(l, "BarcodeCam");
		// These entries are functions; the property pairs follow.
		addMember(l, GetOriginTexLength_s);
		addMember(l, ClearOriginTex_s);
		addMember(l, CheckIsNeedDownLoad_s);
		addMember(l, InitParam_s);
		addMember(l, ChangeShareUrl_s);
		addMember(l, AddShareUrl_s);
		addMember(l, LoadUrlPic_s);
		addMember(l, AddPicSizeData_s);
		addMember(l, GetPicListLenth_s);
		addMember(l, GetSharePic_s);
		addMember(l, GetLocalQriPic_s);
		addMember(l, GernarateQriCode_s);
		addMember(l, MergePic_s);
		addMember(l, LoadPic_s);
		addMember(l, SetQRIToUITexture_s);
		addMember(l, SetQRIToUITexture2_s);
		// The final false registers each property as static, so Lua resolves it on the type
		// itself; this holds even for Lastresult and isNeedLoadPic, whose accessors reach the
		// singleton.
		addMember(l, "encoded", get_encoded, set_encoded, false);
		addMember(l, "headUrl", get_headUrl, set_headUrl, false);
		addMember(l, "headTex", get_headTex, set_headTex, false);
		addMember(l, "qriPath", get_qriPath, set_qriPath, false);
		addMember(l, "Testencoded", get_Testencoded, set_Testencoded, false);
		addMember(l, "Lastresult", get_Lastresult, set_Lastresult, false);
		addMember(l, "userId", get_userId, set_userId, false);
		addMember(l, "SharePicList", get_SharePicList, set_SharePicList, false);
		addMember(l, "s", get_s, set_s, false);
		addMember(l, "isNeedLoadPic", get_isNeedLoadPic, set_isNeedLoadPic, false);
		// Supplies the constructor above and names Singleton<BarcodeCam> as the base type.
		createTypeMetatable(l, constructor, typeof(BarcodeCam), typeof(Singleton<BarcodeCam>));
	}
}
