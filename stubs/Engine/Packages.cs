// Stand-in for the asset packages the scripts name (not the real packages): DOTween namespaces, TypefaceAnimator, and the bits of ProBuilder 2 that HighlightNearestFace uses.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    // src only has `using DG.Tweening;` and calls nothing in it.
    internal static class NamespaceHolder { }
}

namespace DG.Tweening.Core
{
    internal static class NamespaceHolder { }
}

/// <summary>A text effect in the game; src only looks it up and removes it, so it does nothing here.</summary>
public class TypefaceAnimator : MonoBehaviour { }

namespace ProBuilder2.Common
{
    public enum Axis { Right, Left, Up, Down, Forward, Backward }

    /// <summary>A quad: two triangles over four vertices of its pb_Object.</summary>
    public class pb_Face
    {
        internal readonly int[] indices;
        internal Material material;
        internal pb_Face(int[] indices) { this.indices = indices; distinctIndices = indices.Distinct().ToArray(); }
        public int[] distinctIndices { get; }
    }

    public static class pb_Constant
    {
        static Material defaultMaterial;
        public static Material DefaultMaterial =>
            defaultMaterial ? defaultMaterial : (defaultMaterial = new Material(Shader.Find("ProBuilder/Diffuse Vertex Color")) { name = "Default_Prototype" });
    }

    /// <summary>Faces and vertices kept apart from the Mesh until ToMesh / Refresh / RefreshColors write them into the MeshFilter's mesh.</summary>
    public class pb_Object : MonoBehaviour
    {
        pb_Face[] faceList = new pb_Face[0];
        Vector3[] positions = new Vector3[0];
        Color[] vertexColors = new Color[0];

        public pb_Face[] faces => faceList;
        public Vector3[] vertices => positions;

        internal void Build(Vector3[] v, pb_Face[] f)
        {
            positions = v; faceList = f;
            vertexColors = Enumerable.Repeat(Color.white, v.Length).ToArray();
        }

        public void SetFaceMaterial(pb_Face[] which, Material material) { foreach (pb_Face f in which) f.material = material; }
        public void SetFaceColor(pb_Face face, Color color)
        {
            foreach (int i in face.distinctIndices) vertexColors[i] = color;
        }

        public void ToMesh()
        {
            MeshFilter filter = GetComponent<MeshFilter>() ?? gameObject.AddComponent<MeshFilter>();
            Mesh mesh = filter.sharedMesh != null ? filter.sharedMesh : new Mesh { name = "pb_Mesh" + GetInstanceID() };
            mesh.vertices = (Vector3[])positions.Clone();
            mesh.triangles = faceList.SelectMany(f => f.indices).ToArray();
            mesh.colors = (Color[])vertexColors.Clone();
            filter.sharedMesh = mesh;
        }

        public void Refresh()
        {
            MeshRenderer renderer = GetComponent<MeshRenderer>();
            if (renderer != null) renderer.sharedMaterials = faceList.Select(f => f.material).Where(m => m != null).Distinct().ToArray();
            RefreshColors();
        }

        public void RefreshColors()
        {
            Mesh mesh = GetComponent<MeshFilter>()?.sharedMesh;
            if (mesh != null) mesh.colors = (Color[])vertexColors.Clone();
        }
    }

    public static class pb_ShapeGenerator
    {
        /// <summary>A plane centred on its object's origin, of widthCuts by heightCuts quads (as src's comment reads it), facing the axis.</summary>
        public static pb_Object PlaneGenerator(float width, float height, int widthCuts, int heightCuts, Axis axis, bool smooth)
        {
            Vector3 u, v, n;  // width direction, height direction, normal
            switch (axis)
            {
                case Axis.Right: u = Vector3.forward; v = Vector3.up; n = Vector3.right; break;
                case Axis.Left: u = Vector3.up; v = Vector3.forward; n = Vector3.left; break;
                case Axis.Down: u = Vector3.forward; v = Vector3.right; n = Vector3.down; break;
                case Axis.Forward: u = Vector3.up; v = Vector3.right; n = Vector3.forward; break;
                case Axis.Backward: u = Vector3.right; v = Vector3.up; n = Vector3.back; break;
                default: u = Vector3.right; v = Vector3.forward; n = Vector3.up; break;
            }
            int cols = Math.Max(1, widthCuts), rows = Math.Max(1, heightCuts);
            float cw = width / cols, ch = height / rows;
            // Corners a(i,j) b(i+1,j) c(i,j+1) d(i+1,j+1); Unity's front faces wind clockwise, i.e. Cross(c-a, b-a) along the normal.
            int[] quad = Vector3.Dot(Vector3.Cross(v, u), n) > 0 ? new[] { 0, 2, 1, 1, 2, 3 } : new[] { 0, 1, 2, 1, 3, 2 };
            var verts = new List<Vector3>();
            var faces = new List<pb_Face>();
            for (int j = 0; j < rows; j++)
                for (int i = 0; i < cols; i++)
                {
                    int first = verts.Count;
                    foreach (var (di, dj) in new[] { (0, 0), (1, 0), (0, 1), (1, 1) })
                        verts.Add(u * ((i + di) * cw - width * 0.5f) + v * ((j + dj) * ch - height * 0.5f));
                    faces.Add(new pb_Face(quad.Select(k => first + k).ToArray()));
                }
            var go = new GameObject("Plane", typeof(MeshFilter), typeof(MeshRenderer));
            pb_Object pb = go.AddComponent<pb_Object>();
            pb.Build(verts.ToArray(), faces.ToArray());
            pb.SetFaceMaterial(pb.faces, pb_Constant.DefaultMaterial);
            pb.ToMesh();
            pb.Refresh();
            return pb;
        }
    }
}
