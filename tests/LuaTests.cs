// Trigger callbacks, RenderMode and the share poster from Lua through the bindings, and the binding error paths.
using System;
using System.Collections;
using System.IO;
using KeraLua;
using SkiaSharp;
using SLua;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZXing;
using ZXing.Common;

public class LuaTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance per test and disposes it afterwards, so each test gets its own
    /// Lua state and temporary directory.
    /// </summary>
    readonly LuaState state = new LuaState();
    readonly string dir = Directory.CreateTempSubdirectory("titan").FullName;

    public LuaTests()
    {
        // The bindings are registered before any script runs. persistentDataPath points at the
        // temporary directory, so generated images land there and Dispose removes them.
        Lua_UnityEngine_RenderMode.reg(state.L);
        Lua_baseTrigger2D.reg(state.L);
        Lua_BarcodeCam.reg(state.L);
        Application.persistentDataPath = dir;
    }

    public void Dispose()
    {
        state.Dispose();
        Directory.Delete(dir, true);
    }

    [Fact]
    public void RenderModeReadsItsValuesAndLeavesTheStack()
    {
        Lua lua = Lua.FromIntPtr(state.L);
        int top = lua.GetTop();
        // Registering a second time must leave the Lua stack at the same height.
        Lua_UnityEngine_RenderMode.reg(state.L);
        Assert.Equal(top, lua.GetTop());
        // The enum members reach Lua as numbers, so concatenating them gives "0 1 2".
        Assert.Equal("0 1 2", state.doString(@"local m = UnityEngine.RenderMode
            return m.ScreenSpaceOverlay .. ' ' .. m.ScreenSpaceCamera .. ' ' .. m.WorldSpace"));
    }

    [Fact]
    public void TriggerCallbacksFromLuaReplaceAddAndRemove()
    {
        GameObject go = new GameObject("box");
        state["trigger"] = go.AddComponent<baseTrigger2D>();
        Collider2D other = new GameObject("other").AddComponent<CircleCollider2D>();
        state["other"] = other.gameObject;
        // The plain assignment sets enter, and the '+=' table appends enter2 after it.
        state.doString(@"hits = ''
            function enter(go) if go == other then hits = hits .. 'E' end end
            function enter2(go) hits = hits .. 'e' end
            trigger.OnEnterCallBack = enter
            trigger.OnEnterCallBack = {'+=', enter2}
            trigger.OnStayCallBack = function(go) hits = hits .. 'S' end
            trigger.OnExitCallBack = function(go) hits = hits .. 'X' end");
        go.SendMessage("OnTriggerEnter2D", other);
        state.doString("trigger.OnEnterCallBack = {'-=', enter2}");
        go.SendMessage("OnTriggerEnter2D", other);
        go.SendMessage("OnTriggerStay2D", other);
        go.SendMessage("OnTriggerExit2D", other);
        state.doString("trigger.OnEnterCallBack = enter2");
        go.SendMessage("OnTriggerEnter2D", other);
        // This is the trace. The first enter runs enter then enter2 ("Ee"). After '-=', enter
        // alone runs ("E"). Stay and exit add "S" and "X". Assigning enter2 directly replaces the
        // handler and gives "e".
        Assert.Equal("EeESXe", state["hits"]);
    }

    [Fact]
    public void BindingErrorsBecomeLuaErrorsAndTheStateGoesOn()
    {
        // With the colon call BarcodeCam is argument 1, so the number is reported as argument 2.
        Exception e = Assert.ThrowsAny<Exception>(() => state.doString("BarcodeCam:CheckIsNeedDownLoad(5)"));
        Assert.Contains("argument 2 expects string, got number", e.Message);
        // With no share pictures made yet, index 99 also surfaces as a Lua error.
        Assert.ThrowsAny<Exception>(() => state.doString("return BarcodeCam.GetSharePic(99)"));

        // An error inside a Lua callback is logged, not thrown into the sender.
        GameObject go = new GameObject("box");
        state["trigger"] = go.AddComponent<baseTrigger2D>();
        state.doString("trigger.OnEnterCallBack = function(g) error('boom') end");
        Assert.Contains("boom", EngineTests.Capture(() => go.SendMessage("OnTriggerEnter2D", go.AddComponent<CircleCollider2D>())));
        // The state still works after these errors; Lua numbers come back as double, hence 2.0.
        Assert.Equal(2.0, state.doString("return 1 + 1"));
    }

    /// <summary>
    /// Decodes the PNG with SkiaSharp, copies it out as RGBA bytes and reads it with ZXing's QR
    /// reader, returning the encoded text.
    /// </summary>
    static string Decode(string png)
    {
        using (SKBitmap bmp = SKBitmap.Decode(png))
        {
            byte[] rgba = bmp.Copy(SKColorType.Rgba8888).Bytes;
            LuminanceSource source = new RGBLuminanceSource(rgba, bmp.Width, bmp.Height, RGBLuminanceSource.BitmapFormat.RGBA32);
            return new ZXing.QrCode.QRCodeReader().decode(new BinaryBitmap(new HybridBinarizer(source))).Text;
        }
    }

    [Fact]
    public void ShareLinkBecomesAQrCodeForTheCurrentPlatform()
    {
        GameObject view = new GameObject("view");
        RawImage image = view.AddComponent<RawImage>();
        state["view"] = view.transform;
        // Two URLs are added around the platform switches. The assertions show that generation
        // under 'ios' uses the first one, with userId appended.
        state.doString(@"BarcodeCam.userId = 'u42'
            BarcodeCam:InitParam('ios')
            BarcodeCam:AddShareUrl('https://a.test/?id=')
            BarcodeCam:ChangeShareUrl('android', true)
            BarcodeCam:AddShareUrl('https://b.test/?id=')
            BarcodeCam:ChangeShareUrl('ios', false)
            BarcodeCam.GernarateQriCode(0)
            BarcodeCam.SetQRIToUITexture(view)
            routine = BarcodeCam.GetLocalQriPic(BarcodeCam.qriPath)");
        Assert.Equal("https://a.test/?id=u42", state.doString("return BarcodeCam.Lastresult"));
        Assert.Equal(Path.Combine(dir, "qri.png"), state.doString("return BarcodeCam.qriPath"));
        Assert.Equal("https://a.test/?id=u42", Decode(BarcodeCam.qriPath));
        // The generated texture is shown on the RawImage under view, and that image is kept in
        // BarcodeCam.s.
        Assert.Same(BarcodeCam.encoded, image.texture);
        Assert.Same(image, BarcodeCam.s);

        Texture2D made = BarcodeCam.encoded;
        // The routine from GetLocalQriPic reloads qri.png. Frames run until encoded is replaced,
        // at most 100 of them, and the reloaded pixels must equal the generated ones.
        BarcodeCam.getInstance().StartCoroutine((IEnumerator)state["routine"]);
        for (int i = 0; i < 100 && BarcodeCam.encoded == made; i++) PlayerLoop.Frame(0.02f);
        Assert.Equal(made.GetPixels32(), BarcodeCam.encoded.GetPixels32());
    }

    /// <summary>
    /// Writes a w by h PNG of one solid colour to path and returns the path.
    /// </summary>
    static string SolidPng(string path, int w, int h, Color32 c)
    {
        Texture2D tex = new Texture2D(w, h);
        tex.SetPixels32(Array.ConvertAll(new Color32[w * h], _ => c));
        File.WriteAllBytes(path, tex.EncodeToPNG());
        return path;
    }

    [Fact]
    public void PostersLoadAndMergeWithTheQrCode()
    {
        Color32 red = new Color32(255, 0, 0, 255), blue = new Color32(0, 0, 255, 255);
        state["poster"] = "file://" + SolidPng(Path.Combine(dir, "poster.png"), 100, 80, red);
        SolidPng(Path.Combine(dir, "head.png"), 10, 10, blue);
        state["root"] = "file://" + dir + "/";
        GameObject view = new GameObject("view");
        RawImage image = view.AddComponent<RawImage>();
        state["view"] = view.transform;
        // The second AddPicSizeData names a file that does not exist, so only the poster should
        // load.
        state.doString(@"BarcodeCam:ClearOriginTex()
            BarcodeCam:InitParam('ios')
            BarcodeCam:AddShareUrl('https://a.test/?id=')
            BarcodeCam.GernarateQriCode(0)
            BarcodeCam:AddPicSizeData(poster, 80, 100, 10, 20, 50, 40)
            BarcodeCam:AddPicSizeData(root .. 'missing.png', 80, 100, 10, 20, 50, 40)
            BarcodeCam:LoadUrlPic()
            routine = BarcodeCam.LoadPic('head.png', 'u7', root)");
        Assert.Equal(true, state.doString("return BarcodeCam.isNeedLoadPic"));
        BarcodeCam.getInstance().StartCoroutine((IEnumerator)state["routine"]);
        // Waits up to 200 frames for the URL pictures, then up to 200 more for the head texture
        // requested by LoadPic.
        for (int i = 0; i < 200 && BarcodeCam.getInstance().isNeedLoadPic; i++) PlayerLoop.Frame(0.02f);
        for (int i = 0; i < 200 && BarcodeCam.headTex == null; i++) PlayerLoop.Frame(0.02f);
        // Only one origin texture exists, because the missing file was skipped.
        Assert.Equal(1.0, state.doString("return BarcodeCam:GetOriginTexLength()"));
        // LoadPic joins root and the file name into headUrl and stores the user id.
        Assert.Equal("file://" + dir + "/head.png", BarcodeCam.headUrl);
        Assert.Equal("u7", BarcodeCam.userId);

        state.doString("BarcodeCam.MergePic(false, false) BarcodeCam.SetQRIToUITexture2(view)");
        Assert.Equal(1.0, state.doString("return BarcodeCam.GetPicListLenth()"));
        string share = (string)state.doString("return BarcodeCam.GetSharePic(0)");
        Assert.Equal(Path.Combine(dir, "share0.png"), share);
        Assert.Same(BarcodeCam.Testencoded, image.texture);
        // An existing share file needs no download; the missing one does.
        Assert.Equal(false, state.doString(@"return BarcodeCam:CheckIsNeedDownLoad(BarcodeCam.GetSharePic(0))"));
        Assert.Equal(true, state.doString(@"return BarcodeCam:CheckIsNeedDownLoad(root .. 'missing.png')"));
        Texture2D pic = new Texture2D(2, 2);
        pic.LoadImage(File.ReadAllBytes(share));
        Color32[] p = pic.GetPixels32(), qr = BarcodeCam.encoded.GetPixels32();
        // Pixel 0 lies outside the QR area, so it keeps the poster's red.
        Assert.Equal(red, p[0]);
        // The 256 by 256 QR texture is scaled nearest-neighbour into a box 40 wide and 50 high at
        // x 10, y 20 of the 100 pixel wide poster. For example, at j = 25 and i = 20, qr[128 * 256
        // + 128] must equal p[45 * 100 + 30].
        for (int j = 0; j < 50; j++)
            for (int i = 0; i < 40; i++)
                Assert.Equal(qr[j * 256 / 50 * 256 + i * 256 / 40], p[(20 + j) * 100 + 10 + i]);

        state.doString("BarcodeCam.MergePic(true, true)");
        string changed = BarcodeCam.GetSharePic(0);
        // Merging again with both flags set writes to a different share file.
        Assert.NotEqual(share, changed);
        p = BarcodeCam.Testencoded.GetPixels32();
        // The blue head is drawn over the QR box, checked at the box centre (30,45).
        Assert.Equal(blue, p[(20 + 25) * 100 + 10 + 20]);
        state.doString("BarcodeCam:ClearOriginTex()");
        Assert.Equal(0, BarcodeCam.getInstance().GetOriginTexLength());
        // Calling the class table returns a value, so the constructor binding works from Lua.
        Assert.NotNull(state.doString("return BarcodeCam()"));
    }
}
