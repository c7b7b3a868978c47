// Stand-in for the Ferr2D Terrain plug-in (Ferr2DT_PathTerrain, Ferr2D_Path): no mesh; the host part sets the path's points, and the collider outline is a strip of colliderWidth around them.
using System.Collections.Generic;
using UnityEngine;

public class Ferr2D_Path
{
    // Local-space path points, set by the host part.
    public List<Vector2> pathVerts = new List<Vector2>();

    public List<Vector2> GetVertsRaw() { return new List<Vector2>(pathVerts); }

    public List<Vector2> GetVertsSmoothed(float splitDistance, bool splitCorners, bool closed) { return GetVertsRaw(); }
}

public class Ferr2DT_PathTerrain : MonoBehaviour
{
    public bool createCollider = true;
    public bool smoothPath;
    public float splitDist = 4f;
    public bool splitCorners = true;
    public float colliderWidth = 4f;
    public Ferr2D_Path Path = new Ferr2D_Path();

    // One outline: the points offset to one side from first to last, then to the other side from last to first.
    public List<List<Vector2>> GetColliderVerts()
    {
        var p = Path.GetVertsRaw();
        var outline = new List<Vector2>();
        var other = new List<Vector2>();
        for (int i = 0; i < p.Count; i++)
        {
            Vector2 dir = p[Mathf.Min(i + 1, p.Count - 1)] - p[Mathf.Max(i - 1, 0)];
            Vector2 n = new Vector2(-dir.y, dir.x).normalized * (colliderWidth / 2f);
            outline.Add(p[i] + n);
            other.Insert(0, p[i] - n);
        }
        outline.AddRange(other);
        return new List<List<Vector2>> { outline };
    }
}
