/*
 * Builds and caches unit-sized flare meshes: one shared rectangle and one regular polygon per side
 * count, kept in a static dictionary keyed by sides. A cached mesh is returned when it exists and
 * does not compare equal to null, as a destroyed Unity mesh does. Otherwise a new mesh is built
 * and stored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ch.zentafen.Flares
{
	internal static class ShapeFactory
	{
		private static Dictionary<int, Mesh> meshes = new Dictionary<int, Mesh>();
		private static Mesh Rectangle;

		internal static Mesh GetPolygonMesh(int sides) {
			if (ShapeFactory.meshes.ContainsKey(sides) && ShapeFactory.meshes[sides] != null)
				return ShapeFactory.meshes[sides];
			else
				return ShapeFactory.CreatePolygonMesh(sides);
		}

		internal static Mesh GetRectangleMesh() {
			if (ShapeFactory.Rectangle == null)
				ShapeFactory.Rectangle = ShapeFactory.CreateRectangleMesh();
			return ShapeFactory.Rectangle;
		}

		private static Mesh CreateRectangleMesh() {
			Mesh mesh = new Mesh();
			mesh.name = "RectangleFlare";
			mesh.vertices = new Vector3[4]
			{
				new Vector3(-0.5f, 0.5f, 0.0f),
				new Vector3(0.5f, 0.5f, 0.0f),
				new Vector3(0.5f, -0.5f, 0.0f),
				new Vector3(-0.5f, -0.5f, 0.0f)
			};
			mesh.uv = new Vector2[4]
			{
				new Vector2(0.0f, 1f),
				new Vector2(1f, 1f),
				new Vector2(1f, 0.0f),
				new Vector2(0.0f, 0.0f)
			};
			// Two triangles, 0-1-3 and 1-2-3, split the quad along the diagonal from top-right to
			// bottom-left.
			mesh.triangles = new int[6]
			{
				0,
				1,
				3,
				1,
				2,
				3
			};
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			return mesh;
		}

		private static Mesh CreatePolygonMesh(int sides) {
			if (ShapeFactory.meshes.ContainsKey(sides) && ShapeFactory.meshes[sides] != null)
				return ShapeFactory.meshes[sides];
			Mesh mesh = new Mesh();
			mesh.name = "PolygonFlare_N_" + sides;
			// Reuses a slot whose mesh was destroyed, because Dictionary.Add would throw on an
			// existing key.
			if (ShapeFactory.meshes.ContainsKey(sides) && ShapeFactory.meshes[sides] == null)
				ShapeFactory.meshes[sides] = mesh;
			else
				ShapeFactory.meshes.Add(sides, mesh);
			Vector2 uvCenter = new Vector2(0.5f, 0.5f);
			Vector3[] vertices = new Vector3[sides + 1];
			Vector2[] uvs = new Vector2[sides + 1];
			int[] triangles = new int[sides * 3];
			float angleOffset = 0.0f;
			vertices[sides] = new Vector3(0.0f, 0.0f, 0.0f);
			uvs[sides] = new Vector2(0.5f, 0.5f);
			for (int index = 0; index < sides; ++index)
			{
				// Angles step evenly around the circle. With sin for x and cos for y, index 0 sits
				// at the top; for sides 4 the points are (0,0.5), (0.5,0), (0,-0.5), (-0.5,0).
				float angle = (float)index / sides * (Mathf.PI * 2f);
				Vector3 vertex = new Vector3(Mathf.Sin(angle + angleOffset * Mathf.Deg2Rad) * 0.5f, Mathf.Cos(angle + angleOffset * Mathf.Deg2Rad) * 0.5f, 0.03f);
				vertices[index + 1] = vertex;
				// Adding 0.5 to the ±0.5 position maps it into the 0..1 UV range.
				uvs[index + 1] = (Vector2)vertex + uvCenter;
			}
			int rimIndex = 0;
			for (int index = 0; index < sides * 3; index += 3)
			{
				triangles[index] = sides;
				triangles[index + 1] = rimIndex + 1;
				triangles[index + 2] = (rimIndex++ + 2) % (sides + 1);
			}
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			mesh.uv = uvs;
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			return mesh;
		}
	}
}
