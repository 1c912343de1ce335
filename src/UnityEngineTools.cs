/*
 * Gathers static helpers that SLua exposes to Lua scripts. They cover application calls, logging,
 * object lifetime, particle, trail and animation queries, and 2D/3D geometry. The methods keep no
 * state. Only GetIntersection calls another method: it uses IsInsideLine to keep only points that
 * lie on both segments.
 */
using System;
using UnityEngine;
using SLua;
using UnityEngine.UI;
using object_c;

[CustomLuaClass]
public class UnityEngineTools
{
    public static string bindString = "";

	public static void Quit(string str)
	{
		Application.Quit();

    }

    public static void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    public static int platform(string url)
    {
        return (int)Application.platform;
    }

    public static void Log(object info)
    {
        Debug.Log(info);
    }

    public static void LogWarning(object info)
    {
        Debug.LogWarning(info);
    }

    public static void LogError(object info)
    {
        Debug.LogError(info);
    }

    /// <summary>
    /// Sums each character's advance in pixels at the Text's font size and style. The characters
    /// are requested into the font texture first so GetCharacterInfo can find their glyphs. An
    /// empty string returns 0.
    /// </summary>
    public static float GetStrFontlenByText(UnityEngine.UI.Text uiText, string str)
    {
        uiText.font.RequestCharactersInTexture(str, uiText.fontSize, uiText.fontStyle);
        CharacterInfo characterInfo;
        float width = 0;
        for (int i = 0; i < str.Length; i++)
        {
            uiText.font.GetCharacterInfo(str[i], out characterInfo, uiText.fontSize, uiText.fontStyle);
            width += characterInfo.advance;
        }
        return width;
    }

    // ios 获取未支付订单
    public static void IOSPay_GetLostOrder()
    {
        object_c.ObjectCCallback.IOSPay_GetLostOrder();
    }

    // ios 删除已发奖的订单
    public static void IOSPay_DelOrderNum(string order)
    {
        object_c.ObjectCCallback.IOSPay_DelOrderNum(order);
    }
    
    public static GameObject Instantiate(GameObject go)
    {
        return GameObject.Instantiate(go) as GameObject;
    }

    public static void Destroy(GameObject target)
    {
        GameObject.Destroy(target);
    }

    /// <summary>
    /// Takes any UnityEngine.Object, so it can remove a single component instead of a whole
    /// GameObject.
    /// </summary>
    public static void DestroyMono(UnityEngine.Object target)
    {
        GameObject.Destroy(target);
    }

    public static void DestroyImmediate(GameObject target)
    {
        GameObject.DestroyImmediate(target);
    }

    public static void ClearTrail(GameObject target)
    {
        TrailRenderer[] trails = target.GetComponentsInChildren<TrailRenderer>(true);
        foreach (TrailRenderer current in trails)
        {
            current.Clear();
        }
    }

    public static float GetAngle(Vector3 pos1, Vector3 pos2)
    {
        Vector3 vector = (pos2 - pos1).normalized;
        // Converted to degrees, the result runs from -180 to 180 with 0 along +x; equal points give
        // a zero vector and return 0.
        return Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
    }

    public static float GetAngleByDirection(Vector3 self, Vector3 target, Vector3 dir)
    {
        // Vector3.Angle gives an unsigned 0 to 180 degrees, and the sign depends on which side of
        // self the target lies in x. Example: self at the origin, target (1,0,0) and dir (0,1,0)
        // give 90, which becomes -90 because target.x is larger.
        Vector3 v = target - self;
        float num = Vector3.Angle(dir, v.normalized);
        if (target.x > self.x)
        {
            num = -num;
            return num;
        }
        else
        {
            return num;
        }
    }

    public static void SetParticleSystemStartDelay(GameObject go, float delay)
    {
        if (go == null)
        {
            return;
        }
        // Searches inactive children as well, so every particle system in the hierarchy gets the
        // same delay.
        ParticleSystem[] componentsInChildren = go.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem current in componentsInChildren)
        {
            current.startDelay = delay;
        }
    }

    public static float GetAnimationClipLength(Animation anim, string clipName)
    {
        if (anim == null)
        {
            return 0f;
        }
        // The indexer yields the clip's AnimationState, which tests false when no clip has that
        // name, so a missing clip returns 0.
        if (anim[clipName])
        {
            return anim[clipName].length;
        }
        return 0f;
    }

    public static float GetAnimatorClipLength(Animator anim, string clipName)
    {
        float result = 0;
        // Scans every clip of the controller; if several share the name the last one's length
        // wins, and no match gives 0.
        foreach (AnimationClip ac in anim.runtimeAnimatorController.animationClips)
        {
            if (clipName.Equals(ac.name))
            {
                result = ac.length;
            }
        }
        return result;
    }

    public static void SetFixDeltaTime(float t)
    {
        Time.fixedDeltaTime = t;
    }

    public static Vector3 GetIntersection(Vector3 lineAStart, Vector3 lineAEnd, Vector3 lineBStart, Vector3 lineBEnd)
    {
        float tempLineAStartX = lineAStart.x;
        float tempLineAStartY = lineAStart.y;
        float tempLineAEndX = lineAEnd.x;
        float tempLineAEndY = lineAEnd.y;
        float tempLineBStartX = lineBStart.x;
        float tempLineBStartY = lineBStart.y;
        float tempLineBEndX = lineBEnd.x;
        float tempLineBEndY = lineBEnd.y;
        // Uses only x and y and ignores z. Two vertical or two horizontal segments are parallel
        // and return Vector3.zero, the same value used for no hit.
        if (tempLineAStartX == tempLineAEndX && tempLineBStartX == tempLineBEndX && tempLineAStartX == tempLineBStartX)
        {
            return Vector3.zero;
        }
        if (tempLineAStartY == tempLineAEndY && tempLineBStartY == tempLineBEndY && tempLineAStartY == tempLineBStartY)
            return Vector3.zero;
        if (tempLineAStartX == tempLineAEndX && tempLineBStartX == tempLineBEndX)
            return Vector3.zero;
        if (tempLineAStartY == tempLineAEndY && tempLineBStartY == tempLineBEndY)
            return Vector3.zero;
        float x;
        float y;
        // A vertical segment has no slope, so its fixed x is put into the other line's y = kx + b.
        if (tempLineAStartX == tempLineAEndX)
        {
            float k2 = (tempLineBEndY - tempLineBStartY) / (tempLineBEndX - tempLineBStartX);
            float b2 = -k2 * tempLineBStartX + tempLineBStartY;
            x = tempLineAStartX;
            y = b2 + k2 * tempLineAStartX;
        }
        else if (tempLineBStartX == tempLineBEndX)
        {
            float k1 = (tempLineAEndY - tempLineAStartY) / (tempLineAEndX - tempLineAStartX);
            float b1 = -k1 * tempLineAStartX + tempLineAStartY;
            x = tempLineBStartX;
            y = b1 + k1 * tempLineBStartX;
        }
        else
        {
            // Example: A (0,0)-(2,2) gives k1=1, b1=0; B (0,2)-(2,0) gives k2=-1, b2=2;
            // x=(0-2)/(-1-1)=1 and y=2-1=1, which lies on both segments, so (1,1,0) is returned.
            float k1 = (tempLineAEndY - tempLineAStartY) / (tempLineAEndX - tempLineAStartX);
            float b1 = -k1 * tempLineAStartX + tempLineAStartY;
            float k2 = (tempLineBEndY - tempLineBStartY) / (tempLineBEndX - tempLineBStartX);
            float b2 = -k2 * tempLineBStartX + tempLineBStartY;
            x = (b1 - b2) / (k2 - k1);
            y = b2 + k2 * x;
        }
        if (IsInsideLine(lineAStart, lineAEnd, x, y) && IsInsideLine(lineBStart, lineBEnd, x, y))
        {
            return new Vector3(x, y, 0);
        }
        return Vector3.zero;
    }

    private static bool IsInsideLine(Vector3 start, Vector3 end, float x, float y)
    {
        // A bounding-box test with inclusive ends; it is enough because the point was computed on
        // the line through start and end.
        if (((x >= start.x && x <= end.x) || (x >= end.x && x <= start.x)) && ((y >= start.y && y <= end.y) || (y >= end.y && y <= start.y)))
            return true;
        return false;
    }

    public static float DisPoint2Line(Vector3 point, Vector3 linePoint1, Vector3 linePoint2)
    {
        Vector3 vec1 = point - linePoint1;
        Vector3 vec2 = linePoint2 - linePoint1;
        Vector3 vecProj = Vector3.Project(vec1, vec2);
        // Pythagoras: the perpendicular distance is the square root of the offset's squared length
        // minus its squared projection onto the line.
        return Mathf.Sqrt(Mathf.Pow(Vector3.Magnitude(vec1), 2) - Mathf.Pow(Vector3.Magnitude(vecProj), 2));
    }

    public static Vector3 RotateRound(Vector3 position, Vector3 center, Vector3 axis, float angle)
    {
        // Rotates the offset from center by angle degrees about axis, then adds center back. For
        // example, position (1,0,0), center at zero, axis (0,1,0) and angle 90 give (0,0,-1).
        Vector3 point = Quaternion.AngleAxis(angle, axis) * (position - center);
        return center + point;
    }
}
