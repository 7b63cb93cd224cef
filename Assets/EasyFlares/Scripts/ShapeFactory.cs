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
			Vector3 vector3_1 = new Vector3(-0.5f, 0.5f, 0.0f);
			Vector3 vector3_2 = new Vector3(0.5f, 0.5f, 0.0f);
			Vector3 vector3_3 = new Vector3(0.5f, -0.5f, 0.0f);
			Vector3 vector3_4 = new Vector3(-0.5f, -0.5f, 0.0f);
			Vector2 vector2_1 = new Vector2(0.0f, 1f);
			Vector2 vector2_2 = new Vector2(1f, 1f);
			Vector2 vector2_3 = new Vector2(1f, 0.0f);
			Vector2 vector2_4 = new Vector2(0.0f, 0.0f);
			mesh.vertices = new Vector3[4]
			{
				vector3_1,
				vector3_2,
				vector3_3,
				vector3_4
			};
			mesh.uv = new Vector2[4]
			{
				vector2_1,
				vector2_2,
				vector2_3,
				vector2_4
			};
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
			if (ShapeFactory.meshes.ContainsKey(sides) && ShapeFactory.meshes[sides] == null)
				ShapeFactory.meshes[sides] = mesh;
			else
				ShapeFactory.meshes.Add(sides, mesh);
			Vector2 vector2 = new Vector2(0.5f, 0.5f);
			Vector3[] vector3Array = new Vector3[sides + 1];
			Vector2[] vector2Array = new Vector2[sides + 1];
			int[] numArray = new int[sides * 3];
			float num1 = 0.0f;
			vector3Array[sides] = new Vector3(0.0f, 0.0f, 0.0f);
			vector2Array[sides] = new Vector2(0.5f, 0.5f);
			for (int index = 0; index < sides; ++index)
			{
				float num2 = 0.017453292f;
				float num3 = 6.2831855f;
				float f = (float)index / (float)sides * num3;
				Vector3 vector3 = new Vector3(Mathf.Sin(f + num1 * num2) * 0.5f, Mathf.Cos(f + num1 * num2) * 0.5f, 0.03f);
				vector3Array[index + 1] = vector3;
				vector2Array[index + 1] = (Vector2)vector3 + vector2;
			}
			int num5 = 0;
			for (int index = 0; index < sides * 3; index += 3)
			{
				numArray[index] = sides;
				numArray[index + 1] = num5 + 1;
				numArray[index + 2] = (num5++ + 2) % (sides + 1);
			}
			mesh.vertices = vector3Array;
			mesh.triangles = numArray;
			mesh.uv = vector2Array;
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			return mesh;
		}
	}
}
