// Stand-in for Vectrosity 2, the line-drawing kit: a line keeps its object, points and colour, and DrawLine
// puts the points into the object's mesh. Nothing is drawn.
using UnityEngine;

public enum LineType { Continuous }

public class VectorLine
{
    public GameObject vectorObject;
    public Vector2[] points2;
    public Color color;

    /// <summary>Keeps the points array itself, so what the caller writes into it is what is drawn.</summary>
    public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType)
    {
        points2 = points;
        vectorObject = new GameObject("Vector " + name);
        vectorObject.AddComponent<MeshRenderer>().sharedMaterial = material;
        vectorObject.AddComponent<MeshFilter>();
    }

    /// <summary>Shows or hides the line.</summary>
    public bool active
    {
        get { return vectorObject.GetComponent<MeshRenderer>().enabled; }
        set { vectorObject.GetComponent<MeshRenderer>().enabled = value; }
    }
}

public static class Vector
{
    public static void SetColor(VectorLine line, Color color) { line.color = color; }

    /// <summary>
    /// Fills the line's points with the cubic Bezier of curvePoints: anchor, control, anchor, control.
    /// </summary>
    public static void MakeCurveInLine(VectorLine line, Vector2[] curvePoints, int segments)
    {
        Vector2 p0 = curvePoints[0], c0 = curvePoints[1], p1 = curvePoints[2], c1 = curvePoints[3];
        for (int i = 0; i <= segments && i < line.points2.Length; i++)
        {
            float t = (float)i / segments, u = 1 - t;
            float a = u * u * u, b = 3 * u * u * t, c = 3 * u * t * t, d = t * t * t;
            line.points2[i] = new Vector2(a * p0.x + b * c0.x + c * c1.x + d * p1.x, a * p0.y + b * c0.y + c * c1.y + d * p1.y);
        }
    }

    /// <summary>Puts the line's points into its object's mesh.</summary>
    public static void DrawLine(VectorLine line)
    {
        var points = line.points2;
        var vertices = new Vector3[points.Length];
        for (int i = 0; i < points.Length; i++) vertices[i] = new Vector3(points[i].x, points[i].y, 0);
        line.vectorObject.GetComponent<MeshFilter>().mesh.vertices = vertices;
    }

    public static void SetVectorCamDepth(int depth) { }
}
