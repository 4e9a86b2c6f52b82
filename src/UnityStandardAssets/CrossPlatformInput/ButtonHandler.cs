using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
	/// <summary>
	/// An on-screen button: pressing and releasing it raises its virtual button, named by Name.
	/// </summary>
	public class ButtonHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public string Name;
		private int weapon = 1;
		private bool held = false;

		public void OnPointerDown(PointerEventData data)
		{
			held = true;
			CrossPlatformInputManager.SetButtonDown(Name);
		}

		public void OnPointerUp(PointerEventData data)
		{
			// A hold that closeZoom let go of sends nothing more.
			if (held)
			{
				held = false;
				CrossPlatformInputManager.SetButtonUp(Name);
			}
		}

		public void setWeapon(int w)
		{
			weapon = w;
		}

		// Lets go of a held button, so lifting the finger later does not open the closed zoom again.
		public void closeZoom()
		{
			held = false;
		}
	}
}
