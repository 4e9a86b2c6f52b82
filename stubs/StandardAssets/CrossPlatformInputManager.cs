// Stand-in for the standard assets' virtual input (CrossPlatformInputManager): named virtual buttons
// and axes. A button's down and up last for the frame they happen in.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static HashSet<string> held = new HashSet<string>();
		static HashSet<string> down = new HashSet<string>();
		static HashSet<string> up = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static bool GetButtonUp(string name) { return up.Contains(name); }
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }

		public static void SetButtonDown(string name)
		{
			if (held.Add(name)) down.Add(name);
		}

		public static void SetButtonUp(string name)
		{
			if (held.Remove(name)) up.Add(name);
		}

		public static void SetAxis(string name, float value) { axes[name] = value; }

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			held.Clear();
			axes.Clear();
		}
	}
}
