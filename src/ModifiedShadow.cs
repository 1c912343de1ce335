/*
 * Copies the graphic's vertex stream into a pooled list, lets ModifyVertices change it, and
 * rebuilds the mesh from that list; ModifyVertices is empty here, so subclasses supply the change.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ModifiedShadow : Shadow {

  public override void ModifyMesh(VertexHelper vh) {
    if (!IsActive()) {
      return;
    }

    List<UIVertex> verts = ListPool<UIVertex>.Get();
    vh.GetUIVertexStream(verts);

    ModifyVertices(verts);

    vh.Clear();
    vh.AddUIVertexTriangleStream(verts);
    ListPool<UIVertex>.Release(verts);
  }

  public virtual void ModifyVertices(List<UIVertex> verts) {

  }

}
