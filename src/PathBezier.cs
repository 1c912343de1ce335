using UnityEngine;

/// <summary>
/// Cubic Bezier curve from p0 to p3 with control points p1 and p2.
/// </summary>
public class PathBezier {
    private Vector3 p0, p1, p2, p3;

    public PathBezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3) {
        this.p0 = p0;
        this.p1 = p1;
        this.p2 = p2;
        this.p3 = p3;
    }

    /// <summary>
    /// t is kept in 0..1, so a late sample stays on p3.
    /// </summary>
    public void GetPointAtTime(float t, out Vector3 pos) {
        t = Mathf.Clamp01(t);
        float u = 1 - t;
        pos = p0 * (u * u * u) + p1 * (3 * u * u * t) + p2 * (3 * u * t * t) + p3 * (t * t * t);
    }

    /// <summary>
    /// Length as the sum of n chords.
    /// </summary>
    public float GetLength(int n) {
        float length = 0;
        Vector3 last = p0;
        Vector3 next;
        for (int i = 1; i <= n; i++) {
            GetPointAtTime((float)i / n, out next);
            length += Vector3.Distance(last, next);
            last = next;
        }
        return length;
    }
}
