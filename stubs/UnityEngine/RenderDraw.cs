// Stand-in for UnityEngine (Unity's engine API): meshes and immediate drawing (Graphics, Gizmos), logged to Host.DrawLog.
using System;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        /// <summary>
        /// Both recalculations do nothing in this stub, unlike Unity, which rebuilds the normals
        /// and bounds from the vertices and triangles.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    /// <summary>
    /// Nothing is rendered here: each call only adds a formatted line to Host.DrawLog, unlike
    /// Unity, which draws it.
    /// </summary>
    public static class Graphics
    {
        public static void DrawTexture(Rect r, Texture texture, Material mat) =>
            Host.DrawLog.Add(FormattableString.Invariant($"DrawTexture {texture?.name} shader={mat?.shader?.name} rect=({r.x:0.##}, {r.y:0.##}, {r.width:0.##}, {r.height:0.##})"));

        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex, MaterialPropertyBlock properties) =>
            Host.DrawLog.Add(FormattableString.Invariant($"DrawMesh {mesh.name} cam={camera?.name} shader={material?.shader?.name} pos=({matrix.m03:0.##}, {matrix.m13:0.##}, {matrix.m23:0.##}) tint={properties?.GetColor("_TintColor").a:0.###}"));
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawSphere(Vector3 c, float radius) =>
            Host.DrawLog.Add(FormattableString.Invariant($"Gizmos.DrawSphere ({c.x:0.##}, {c.y:0.##}, {c.z:0.##}) r={radius:0.##} color=({color.r:0.##}, {color.g:0.##}, {color.b:0.##}, {color.a:0.##})"));

        public static void DrawIcon(Vector3 c, string icon) =>
            Host.DrawLog.Add(FormattableString.Invariant($"Gizmos.DrawIcon ({c.x:0.##}, {c.y:0.##}, {c.z:0.##}) {icon}"));
    }
}
