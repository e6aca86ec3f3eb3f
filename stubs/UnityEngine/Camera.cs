// Stand-in for the Unity engine (UnityEngine): a perspective Camera's projection onto the Screen, and
// RectTransformUtility's screen point to rect plane.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		float TanHalf => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		float Aspect => (float)Screen.width / Screen.height;

		/// Pixels from the bottom left, z the depth along the camera's view.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float x = v.x / (v.z * TanHalf * Aspect), y = v.y / (v.z * TanHalf);
			return new Vector3((x + 1) * 0.5f * Screen.width, (y + 1) * 0.5f * Screen.height, v.z);
		}

		internal Vector3 ScreenRay(Vector2 screen)
		{
			float x = screen.x / Screen.width * 2 - 1, y = screen.y / Screen.height * 2 - 1;
			return transform.rotation * new Vector3(x * TanHalf * Aspect, y * TanHalf, 1);
		}
	}

	public static class RectTransformUtility
	{
		/// Where the ray through screenPoint meets the rect's plane; no camera is a screen-space overlay.
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			Vector3 o = new Vector3(screenPoint.x, screenPoint.y, 0), d = Vector3.forward;
			if (cam != null)
			{
				o = cam.transform.position;
				d = cam.ScreenRay(screenPoint);
			}
			var n = rect.rotation * Vector3.back;
			float den = Vector3.Dot(d, n);
			worldPoint = Vector3.zero;
			if (Math.Abs(den) < 1e-6f) return false;
			worldPoint = o + d * (Vector3.Dot(rect.position - o, n) / den);
			return true;
		}
	}
}
