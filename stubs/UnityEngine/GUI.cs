// Stand-in for the Unity engine's immediate-mode GUI and its GUITexture and GUIText: nothing is
// drawn; GUI keeps what it was asked to draw in the last frame, for the host to print.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState { public Texture2D background; }

	public class GUIStyle
	{
		public string name;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static Matrix4x4 matrix;
		/// <summary>For the host: what was drawn this frame, in screen pixels from the top-left.</summary>
		public static readonly List<(string kind, string text, Rect rect)> drawn = new List<(string, string, Rect)>();
		static Vector2? tap;

		internal static void Begin(Vector2? frameTap)
		{
			drawn.Clear();
			tap = frameTap;
			matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
		}

		/// <summary>True for the frame's tap when it lies in the rect, for the first button drawn under it.</summary>
		public static bool Button(Rect rect, string text, GUIStyle style)
		{
			Rect r = Draw("button", rect, text, style);
			if (tap == null || !r.Contains(tap.Value)) return false;
			tap = null;
			return true;
		}

		public static void Label(Rect rect, string text, GUIStyle style) { Draw("label", rect, text, style); }

		public static void Box(Rect rect, string text, GUIStyle style) { Draw("box", rect, text, style); }

		static Rect Draw(string kind, Rect rect, string text, GUIStyle style)
		{
			Vector3 s = matrix.scale, t = matrix.translation;
			var r = new Rect(rect.x * s.x + t.x, rect.y * s.y + t.y, rect.width * s.x, rect.height * s.y);
			drawn.Add((kind, text == "" ? style.name : text, r));
			return r;
		}
	}

	public class GUITexture : Component
	{
		public Rect pixelInset;

		/// <summary>Its viewport position times the screen size plus its inset, from the bottom-left.</summary>
		public Rect screenRect
		{
			get { return new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height); }
		}

		public bool HitTest(Vector2 screenPosition) { return screenRect.Contains(screenPosition); }
	}

	public class GUIText : Component
	{
		public string text = "";
		public Vector2 pixelOffset;
		public int fontSize;
	}
}
