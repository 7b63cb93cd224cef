/*
 * Draws a regular polygon with Sides edges, facing the camera and 0.2 units past its near clip
 * plane. Its size is given in fractions of the view height at that depth.
 */
using UnityEngine;

namespace ch.zentafen.Flares
{
	public class PolygonShape: FlareShape
	{
		internal int Sides;
		internal float AxisPosition;

		internal override void Draw() {
			Transform cam = this.RenderCamera.transform;
			float distance = this.RenderCamera.nearClipPlane + 0.2f;
			float height = Mathf.Tan(this.RenderCamera.fieldOfView * Mathf.Deg2Rad * 0.5f) * distance * 2f;
			// The flare's offset from screen centre, scaled by one minus AxisPosition: viewport
			// (0.8, 0.5) with 1.5 gives (-0.15, 0), mirrored to the far side of the centre.
			Vector2 fromCenter = (this.ViewportPosition - new Vector2(0.5f, 0.5f)) * (1f - this.AxisPosition);
			Vector3 pos = cam.position + cam.forward * distance + cam.right * (fromCenter.x * height * this.RenderCamera.aspect) + cam.up * (fromCenter.y * height);
			Vector3 scale = new Vector3(height * this.Scale.x, height * this.Scale.y, 1f);
			Matrix4x4 matrix = Matrix4x4.TRS(pos, cam.rotation * Quaternion.AngleAxis(this.Rotation, Vector3.forward), scale);
			Graphics.DrawMesh(ShapeFactory.GetPolygonMesh(this.Sides), matrix, this.FlareMaterial, this.Layer, this.RenderCamera, 0, this.MaterialProperties);
		}
	}
}
