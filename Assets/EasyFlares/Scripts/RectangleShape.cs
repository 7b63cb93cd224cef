/*
 * Draws a quad that faces the camera and fills the render camera's view at a chosen depth, scaled
 * per axis by Scale. In VR mode it draws the same quad again for the secondary camera.
 */
using UnityEngine;

namespace ch.zentafen.Flares
{
	public class RectangleShape: FlareShape
	{
		private Vector3 a = new Vector3(-0.5f, 0.5f, 0.0f);
		private Vector3 b = new Vector3(0.5f, 0.5f, 0.0f);
		private Vector3 c = new Vector3(0.5f, -0.5f, 0.0f);
		private Vector3 d = new Vector3(-0.5f, -0.5f, 0.0f);
		private Vector2 a_uv = new Vector2(0.0f, 1.0f);
		private Vector2 b_uv = new Vector2(1.0f, 1.0f);
		private Vector2 c_uv = new Vector2(1.0f, 0.0f);
		private Vector2 d_uv = new Vector2(0.0f, 0.0f);

		internal float Distance;

		internal override void Draw() {
			// Keeps the quad beyond the near plane. For example, with near 0.3 and Distance 0.4
			// the result is max(0.5, 0.1) = 0.5.
			float distance = Mathf.Max(this.RenderCamera.nearClipPlane + 0.2f, this.Distance - this.RenderCamera.nearClipPlane);
			Vector3 pos = this.Parent.RenderCamera.transform.position + this.Parent.CachedCameraTransform.forward * distance;
			// Frustum height at that depth is 2·tan(fov/2)·distance, and the width multiplies this
			// by aspect. A Scale of (1,1) therefore exactly covers the view.
			float height = Mathf.Tan(this.RenderCamera.fieldOfView * Mathf.Deg2Rad * 0.5f) * distance * 2f;
			Vector3 scale = new Vector3(height * this.RenderCamera.aspect * this.Scale.x, height * this.Scale.y, 1f);
			Mesh rectangleMesh = ShapeFactory.GetRectangleMesh();
			Matrix4x4 matrix = Matrix4x4.TRS(pos, this.RenderCamera.transform.rotation, scale);
			Graphics.DrawMesh(rectangleMesh, matrix, this.FlareMaterial, this.Layer, this.RenderCamera, 0, this.MaterialProperties);
			if (this.Parent.CameraMode != RenderMode.VR)
				return;
			// Reuses the primary camera's distance and scale, so both eyes see a quad of the same
			// size.
			pos = this.Parent.SecondaryRenderCamera.transform.position + this.Parent.SecondaryRenderCamera.transform.forward * distance;
			matrix = Matrix4x4.TRS(pos, this.Parent.SecondaryRenderCamera.transform.rotation, scale);
			Graphics.DrawMesh(rectangleMesh, matrix, this.FlareMaterial, this.Layer, this.Parent.SecondaryRenderCamera, 0, this.MaterialProperties);
		}
	}
}
