// Geometry, engine helpers, text width, iOS lost orders, Outline8 and ModifiedShadow.
using System;
using System.Collections.Generic;
using System.IO;
using object_c;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EngineTests
{
    /// <summary>
    /// Sends both Console.Out and Console.Error into one writer, so log, warning and error lines
    /// keep their call order. The finally block puts the old writers back even when the action
    /// throws, so later tests do not write into a finished buffer. LuaTests uses it too.
    /// </summary>
    internal static string Capture(Action action)
    {
        StringWriter log = new StringWriter();
        TextWriter stdout = Console.Out, stderr = Console.Error;
        Console.SetOut(log);
        Console.SetError(log);
        try { action(); }
        finally
        {
            Console.SetOut(stdout);
            Console.SetError(stderr);
        }
        return log.ToString();
    }

    /// <summary>
    /// Compares by distance with a 1e-4 tolerance, because the rotation and intersection results
    /// are floats and exact equality would fail on rounding.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 1e-4f, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void GeometryAnglesDistanceAndRotation()
    {
        Assert.Equal(45f, UnityEngineTools.GetAngle(Vector3.zero, new Vector3(1, 1, 0)), 3);
        Vector3 up = new Vector3(0, 1, 0);
        // The direction variant is signed: with up as reference, (1,1) gives -45 and the mirrored
        // (-1,1) gives +45.
        Assert.Equal(-45f, UnityEngineTools.GetAngleByDirection(Vector3.zero, new Vector3(1, 1, 0), up), 3);
        Assert.Equal(45f, UnityEngineTools.GetAngleByDirection(Vector3.zero, new Vector3(-1, 1, 0), up), 3);
        Assert.Equal(4f, UnityEngineTools.DisPoint2Line(new Vector3(3, 4, 0), Vector3.zero, new Vector3(1, 0, 0)), 3);
        // Rotating (2,0,0) by 90 degrees about the z axis through (1,0,0) turns the offset (1,0)
        // into (0,1), and adding the pivot back gives (1,1,0).
        Near(new Vector3(1, 1, 0), UnityEngineTools.RotateRound(new Vector3(2, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 1), 90));
    }

    [Fact]
    public void IntersectionCrossingVerticalParallelAndOutside()
    {
        Near(new Vector3(1, 1, 0), UnityEngineTools.GetIntersection(Vector3.zero, new Vector3(2, 2, 0), new Vector3(0, 2, 0), new Vector3(2, 0, 0)));
        Near(new Vector3(1, 1, 0), UnityEngineTools.GetIntersection(new Vector3(1, -1, 0), new Vector3(1, 3, 0), Vector3.zero, new Vector3(2, 2, 0)));
        // Parallel, vertical and out-of-range cases all come back as Vector3.zero.
        Assert.Equal(Vector3.zero, UnityEngineTools.GetIntersection(Vector3.zero, new Vector3(1, 1, 0), new Vector3(0, 1, 0), new Vector3(1, 2, 0)));
        Assert.Equal(Vector3.zero, UnityEngineTools.GetIntersection(new Vector3(1, 0, 0), new Vector3(1, 2, 0), new Vector3(3, 0, 0), new Vector3(3, 2, 0)));
        // The first segment is y = x for x in 0..1 and the second line is y = 3 - x. Their lines
        // meet at (1.5,1.5), past the first segment's end, so zero is expected.
        Assert.Equal(Vector3.zero, UnityEngineTools.GetIntersection(Vector3.zero, new Vector3(1, 1, 0), new Vector3(3, 0, 0), new Vector3(2, 1, 0)));
    }

    [Fact]
    public void EngineHelpersCloneDestroyAndConfigure()
    {
        GameObject root = new GameObject("root"), child = new GameObject("child");
        child.transform.SetParent(root.transform);
        TrailRenderer trail = child.AddComponent<TrailRenderer>();
        trail.positionCount = 5;
        ParticleSystem particles = child.AddComponent<ParticleSystem>();
        // Both helpers are called on the parent but change the child's components, so they reach
        // down the hierarchy.
        UnityEngineTools.ClearTrail(root);
        UnityEngineTools.SetParticleSystemStartDelay(root, 1.5f);
        Assert.Equal(0, trail.positionCount);
        Assert.Equal(1.5f, particles.startDelay);

        GameObject copy = UnityEngineTools.Instantiate(root);
        TrailRenderer[] copied = copy.GetComponentsInChildren<TrailRenderer>(true);
        Assert.NotSame(trail, Assert.Single(copied));
        UnityEngineTools.DestroyMono(copied[0]);
        UnityEngineTools.Destroy(copy);
        // Destroy is deferred: the copy stays alive until the next PlayerLoop frame. After that
        // frame, both the copy and the component passed to DestroyMono compare equal to null.
        Assert.True(copy != null);
        PlayerLoop.Frame(0.02f);
        Assert.True(copy == null);
        Assert.True(copied[0] == null);
        UnityEngineTools.DestroyImmediate(root);
        Assert.True(child == null);

        Animation anim = new GameObject("anim").AddComponent<Animation>();
        anim.AddClip(new AnimationClip { length = 2 }, "run");
        Assert.Equal(2f, UnityEngineTools.GetAnimationClipLength(anim, "run"));
        // An unknown clip name gives 0 instead of an exception, for Animation and Animator alike.
        Assert.Equal(0f, UnityEngineTools.GetAnimationClipLength(anim, "jump"));
        Animator animator = new GameObject("animator").AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController
        {
            animationClips = new[] { new AnimationClip { name = "idle", length = 1.5f } },
        };
        Assert.Equal(1.5f, UnityEngineTools.GetAnimatorClipLength(animator, "idle"));
        Assert.Equal(0f, UnityEngineTools.GetAnimatorClipLength(animator, "attack"));

        UnityEngineTools.SetFixDeltaTime(0.05f);
        Assert.Equal(0.05f, Time.fixedDeltaTime);
        // Time.fixedDeltaTime is global, so it is set back to 0.02 for the other tests.
        Time.fixedDeltaTime = 0.02f;
    }

    [Fact]
    public void LogsUrlQuitAndPlatform()
    {
        string log = Capture(() =>
        {
            UnityEngineTools.Log("one");
            UnityEngineTools.LogWarning("two");
            UnityEngineTools.LogError("three");
            UnityEngineTools.OpenURL("https://example.test/");
        });
        // Warnings and errors carry a prefix, and OpenURL only echoes the address. Trim drops the
        // last newline before the split.
        Assert.Equal(new[] { "one", "Warning: two", "Error: three", "OpenURL https://example.test/" },
            log.Trim().Split(Environment.NewLine));
        UnityEngineTools.Quit("");
        // The frame right after Quit reports false and the next one true again, so one frame
        // consumes the quit request.
        Assert.False(PlayerLoop.Frame(0.02f));
        Assert.True(PlayerLoop.Frame(0.02f));
        // The expected code is only asserted when the tests run on Linux.
        if (OperatingSystem.IsLinux()) Assert.Equal(13, UnityEngineTools.platform(""));
    }

    [Fact]
    public void TextWidthSumsTheFontAdvances()
    {
        Text text = new GameObject("label").AddComponent<Text>();
        text.font = new Font("face");
        text.fontSize = 20;
        // The asserted 40 is the total of the font's advances for all three characters at size 20,
        // the non-Latin one included.
        Assert.Equal(40f, UnityEngineTools.GetStrFontlenByText(text, "ab中"));
    }

    [Fact]
    public void LostOrdersAreReportedThenRemoved()
    {
        Assert.Equal("", Capture(UnityEngineTools.IOSPay_GetLostOrder));
        // lostOrders is a static list shared by every test, so the order added here has to be
        // removed before the test ends.
        ObjectCCallback.lostOrders.Add("A1");
        Assert.Contains("A1", Capture(UnityEngineTools.IOSPay_GetLostOrder));
        UnityEngineTools.IOSPay_DelOrderNum("A1");
        Assert.Empty(ObjectCCallback.lostOrders);
    }

    /// <summary>
    /// Builds one triangle at (0,0), (1,2) and (2,4) as a triangle stream, so reading the stream
    /// back returns the same three vertices in order.
    /// </summary>
    static VertexHelper Triangle(Color32 color)
    {
        List<UIVertex> verts = new List<UIVertex>();
        for (int i = 0; i < 3; i++)
            verts.Add(new UIVertex { position = new Vector3(i, 2 * i, 0), color = color });
        VertexHelper vh = new VertexHelper();
        vh.AddUIVertexTriangleStream(verts);
        return vh;
    }

    [Fact]
    public void Outline8DrawsEightShadowsThenTheText()
    {
        Color32 white = new Color32(255, 255, 255, 255), red = new Color32(255, 0, 0, 255);
        Outline8 outline = new GameObject("label").AddComponent<Outline8>();
        outline.effectColor = new Color(1, 0, 0, 1);
        outline.effectDistance = new Vector2(1, 2);
        VertexHelper vh = Triangle(white);
        outline.ModifyMesh(vh);
        List<UIVertex> verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);
        Assert.Equal(27, verts.Count);
        // The offsets are the eight neighbours of the origin scaled by effectDistance (1,2), in
        // the order the copies are emitted, then the unshifted text. For copy 2 at (1,-2), vertex
        // (1,2) is expected at (2,0).
        Vector2[] offsets = { new Vector2(1, 2), new Vector2(1, 0), new Vector2(1, -2), new Vector2(0, -2),
            new Vector2(-1, 2), new Vector2(0, 2), new Vector2(-1, -2), new Vector2(-1, 0), new Vector2(0, 0) };
        for (int b = 0; b < 9; b++)
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(b < 8 ? red : white, verts[b * 3 + i].color);
                Assert.Equal(new Vector3(i + offsets[b].x, 2 * i + offsets[b].y, 0), verts[b * 3 + i].position);
            }
    }

    /// <summary>
    /// Adds 10 to every vertex's y, so the test can tell whether ModifiedShadow passed the stream
    /// on.
    /// </summary>
    class Lift : ModifiedShadow
    {
        public override void ModifyVertices(List<UIVertex> verts)
        {
            for (int i = 0; i < verts.Count; i++)
            {
                UIVertex v = verts[i];
                v.position.y += 10;
                verts[i] = v;
            }
        }
    }

    [Fact]
    public void ModifiedShadowHandsTheStreamToTheSubclassWhileActive()
    {
        Lift lift = new GameObject("label").AddComponent<Lift>();
        VertexHelper vh = Triangle(new Color32(1, 2, 3, 4));
        lift.ModifyMesh(vh);
        lift.enabled = false;
        // While disabled, ModifyMesh leaves the mesh alone; a second pass would have given 20, 22
        // and 24.
        lift.ModifyMesh(vh);
        List<UIVertex> verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);
        Assert.Equal(new[] { 10f, 12f, 14f }, verts.ConvertAll(v => v.position.y));
    }
}
