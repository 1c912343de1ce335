using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using SLua;
using Utils;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

/// <summary>
/// The share poster: the player's share link as a QR code, put on poster pictures saved for
/// sharing. Lua reaches it through Lua_BarcodeCam.
/// </summary>
[CustomLuaClass]
public class BarcodeCam : Singleton<BarcodeCam>
{
    // A poster at url drawn width x height, its QR code picWidth x picHeight with the lower-left
    // corner at (x, y).
    private class PicSizeData
    {
        public string url;
        public int height, width, x, y, picHeight, picWidth;
    }

    private const int QriSize = 256;

    public static Texture2D encoded;
    public static string headUrl;
    public static Texture2D headTex;
    public static string qriPath;
    public static Texture2D Testencoded;
    public static string userId = "";
    public static List<string> SharePicList = new List<string>();
    public static RawImage s;

    public string Lastresult;
    public bool isNeedLoadPic;

    private Dictionary<string, List<string>> shareUrls = new Dictionary<string, List<string>>();
    private List<string> curShareUrls;
    private List<PicSizeData> picSizeList = new List<PicSizeData>();
    private List<KeyValuePair<PicSizeData, Texture2D>> originTex = new List<KeyValuePair<PicSizeData, Texture2D>>();

    public void InitParam(string nowPlatform)
    {
        ChangeShareUrl(nowPlatform, true);
        qriPath = Path.Combine(Application.persistentDataPath, "qri.png");
    }

    /// <summary>
    /// Makes the platform's link list current; isInit empties it.
    /// </summary>
    public void ChangeShareUrl(string nowPlatform, bool isInit)
    {
        if (!shareUrls.TryGetValue(nowPlatform, out curShareUrls))
        {
            curShareUrls = new List<string>();
            shareUrls.Add(nowPlatform, curShareUrls);
        }
        if (isInit)
        {
            curShareUrls.Clear();
        }
    }

    public void AddShareUrl(string newUrl)
    {
        curShareUrls.Add(newUrl);
    }

    /// <summary>
    /// Link num of the current list followed by userId, as a QR code in encoded and as PNG at qriPath.
    /// </summary>
    public static void GernarateQriCode(int num)
    {
        BarcodeCam cam = getInstance();
        cam.Lastresult = cam.curShareUrls[num] + userId;
        BitMatrix matrix = new QRCodeWriter().encode(cam.Lastresult, BarcodeFormat.QR_CODE, QriSize, QriSize);
        Color32[] pixels = new Color32[QriSize * QriSize];
        for (int y = 0; y < QriSize; y++)
        {
            for (int x = 0; x < QriSize; x++)
            {
                // Texture rows run from the bottom up, the matrix's from the top down.
                byte c = matrix[x, QriSize - 1 - y] ? (byte)0 : (byte)255;
                pixels[y * QriSize + x] = new Color32(c, c, c, 255);
            }
        }
        encoded = new Texture2D(QriSize, QriSize);
        encoded.SetPixels32(pixels);
        encoded.Apply();
        Directory.CreateDirectory(Path.GetDirectoryName(qriPath));
        File.WriteAllBytes(qriPath, encoded.EncodeToPNG());
    }

    public static IEnumerator GetLocalQriPic(string localPath)
    {
        WWW www = new WWW("file://" + localPath);
        yield return www;
        if (www.error == null)
        {
            encoded = www.texture;
        }
        else
        {
            Debug.LogError(www.error);
        }
    }

    public static void SetQRIToUITexture(Transform obj)
    {
        s = obj.GetComponent<RawImage>();
        s.texture = encoded;
    }

    public static void SetQRIToUITexture2(Transform obj)
    {
        obj.GetComponent<RawImage>().texture = Testencoded;
    }

    public void AddPicSizeData(string url, int height, int width, int x, int y, int picHeight, int picWidth)
    {
        picSizeList.Add(new PicSizeData { url = url, height = height, width = width, x = x, y = y, picHeight = picHeight, picWidth = picWidth });
    }

    public bool CheckIsNeedDownLoad(string path)
    {
        return !File.Exists(path);
    }

    public void LoadUrlPic()
    {
        isNeedLoadPic = true;
        StartCoroutine(LoadOriginTex());
    }

    /// <summary>
    /// Loads the posters in the order added; one that fails is logged and left out.
    /// </summary>
    private IEnumerator LoadOriginTex()
    {
        foreach (PicSizeData data in picSizeList.ToArray())
        {
            WWW www = new WWW(data.url);
            yield return www;
            if (www.error == null)
            {
                originTex.Add(new KeyValuePair<PicSizeData, Texture2D>(data, www.texture));
            }
            else
            {
                Debug.LogError(data.url + ": " + www.error);
            }
        }
        isNeedLoadPic = false;
    }

    public int GetOriginTexLength()
    {
        return originTex.Count;
    }

    public void ClearOriginTex()
    {
        originTex.Clear();
    }

    /// <summary>
    /// Each loaded poster at its size with encoded in its QR box and, with haveSmall, headTex in
    /// the middle fifth of the box, saved as PNG. Without changePath the names are share0.png,
    /// share1.png...; with it each merge takes new names, so a view that caches by path reloads.
    /// </summary>
    public static void MergePic(bool haveSmall, bool changePath)
    {
        string stamp = changePath ? "_" + DateTime.Now.Ticks : "";
        Directory.CreateDirectory(Application.persistentDataPath);
        SharePicList.Clear();
        List<KeyValuePair<PicSizeData, Texture2D>> posters = getInstance().originTex;
        for (int i = 0; i < posters.Count; i++)
        {
            PicSizeData data = posters[i].Key;
            Color32[] pixels = new Color32[data.width * data.height];
            DrawScaled(pixels, data.width, posters[i].Value, 0, 0, data.width, data.height);
            DrawScaled(pixels, data.width, encoded, data.x, data.y, data.picWidth, data.picHeight);
            if (haveSmall && headTex != null)
            {
                DrawScaled(pixels, data.width, headTex, data.x + data.picWidth * 2 / 5, data.y + data.picHeight * 2 / 5, data.picWidth / 5, data.picHeight / 5);
            }
            Texture2D pic = new Texture2D(data.width, data.height);
            pic.SetPixels32(pixels);
            pic.Apply();
            string path = Path.Combine(Application.persistentDataPath, "share" + i + stamp + ".png");
            File.WriteAllBytes(path, pic.EncodeToPNG());
            SharePicList.Add(path);
            Testencoded = pic;
        }
    }

    /// <summary>
    /// Draws src scaled to w x h with its lower-left corner at (x, y) of a picture dstWidth wide;
    /// what falls outside the picture is cut off.
    /// </summary>
    private static void DrawScaled(Color32[] dst, int dstWidth, Texture2D src, int x, int y, int w, int h)
    {
        Color32[] from = src.GetPixels32();
        int dstHeight = dst.Length / dstWidth;
        for (int j = 0; j < h; j++)
        {
            for (int i = 0; i < w; i++)
            {
                if (x + i >= 0 && x + i < dstWidth && y + j >= 0 && y + j < dstHeight)
                {
                    dst[(y + j) * dstWidth + x + i] = from[j * src.height / h * src.width + i * src.width / w];
                }
            }
        }
    }

    public static int GetPicListLenth()
    {
        return SharePicList.Count;
    }

    public static string GetSharePic(int num)
    {
        return SharePicList[num];
    }

    /// <summary>
    /// Sets userId and headUrl = rootIp + path, then loads that picture into headTex.
    /// </summary>
    public static IEnumerator LoadPic(string path, string userId, string rootIp)
    {
        BarcodeCam.userId = userId;
        headUrl = rootIp + path;
        WWW www = new WWW(headUrl);
        yield return www;
        if (www.error == null)
        {
            headTex = www.texture;
        }
        else
        {
            Debug.LogError(www.error);
        }
    }
}
