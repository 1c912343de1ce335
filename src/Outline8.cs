/*
 * Draws an outline by stacking eight effect-coloured copies of the mesh beneath the original.
 * There is one copy at each combination of -x, 0 and x with -y, 0 and y, except the centre.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Outline8 : Shadow{
	protected Outline8()
	{

	}

	// Methods
	public override void ModifyMesh(VertexHelper vh)
	{

		if (!IsActive())
			return;

		List<UIVertex> verts = ListPool<UIVertex>.Get();
		vh.GetUIVertexStream(verts);

		// Each ApplyShadowZeroAlloc call recolours and offsets the block [start, end) in place and
		// appends an unshifted copy after it. The next call then works on that copy, so the
		// original ends up last and on top, and 6 vertices grow to 54.
		var neededCapacity = verts.Count * 9;
		if (verts.Capacity < neededCapacity)
			verts.Capacity = neededCapacity;

		var start = 0;
		var end = verts.Count;
		ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, effectDistance.y);

		start = end;
		end = verts.Count;
		ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x , 0);

		start = end;
		end = verts.Count;
		ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x , -effectDistance.y);

		start = end;
		end = verts.Count;
		ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0, -effectDistance.y);

		start = end;
		end = verts.Count;
		ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x , effectDistance.y);

		start = end;
		end = verts.Count;
		ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0, effectDistance.y);

		start = end;
		end = verts.Count;
		ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x , -effectDistance.y);

		start = end;
		end = verts.Count;
		ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x , 0);

		vh.Clear();
		vh.AddUIVertexTriangleStream(verts);
		ListPool<UIVertex>.Release(verts);
	}
}
