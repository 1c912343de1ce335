// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): the mesh
// effect base Shadow, VertexHelper as a plain triangle stream, UIVertex, Text and RawImage, and an
// EventSystem whose pointer-over-UI answer is set by the host, since the UI hit test is the
// renderer's.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> stream = new List<UIVertex>();

        public void GetUIVertexStream(List<UIVertex> verts)
        {
            verts.Clear();
            verts.AddRange(stream);
        }

        public void Clear() { stream.Clear(); }

        public void AddUIVertexTriangleStream(List<UIVertex> verts) { stream.AddRange(verts); }
    }

    public class Text : MonoBehaviour
    {
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle;
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }

    public class Shadow : MonoBehaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance = new Vector2(1, -1);

        public bool IsActive() { return enabled; }

        /// <summary>Called by the renderer, which is not rebuilt here; subclasses edit the mesh.</summary>
        public virtual void ModifyMesh(VertexHelper vh) { }

        /// <summary>
        /// Appends an unshifted copy of each vertex in [start, end) and turns the originals into
        /// shadows: moved by (x, y) and coloured color.
        /// </summary>
        protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; ++i)
            {
                UIVertex vt = verts[i];
                verts.Add(vt);
                vt.position = vt.position + new Vector3(x, y, 0);
                vt.color = color;
                verts[i] = vt;
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>Set by the host: whether the pointer is over a UI object.</summary>
        public bool pointerOverGameObject;

        public bool IsPointerOverGameObject() { return pointerOverGameObject; }
    }
}
