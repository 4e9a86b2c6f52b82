using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
	/// <summary>
	/// The look pad: a drag sets the Mouse X and Mouse Y axes, scaled by the sensitivity.
	/// </summary>
	public class TouchPad : MonoBehaviour, IDragHandler, IPointerUpHandler
	{
		public string horizontalAxisName = "Mouse X";
		public string verticalAxisName = "Mouse Y";
		private float sensivity = 1f;

		public void sensivityChanged(float s)
		{
			sensivity = s;
		}

		public void OnDrag(PointerEventData data)
		{
			CrossPlatformInputManager.SetAxis(horizontalAxisName, data.delta.x * sensivity);
			CrossPlatformInputManager.SetAxis(verticalAxisName, data.delta.y * sensivity);
		}

		public void OnPointerUp(PointerEventData data)
		{
			CrossPlatformInputManager.SetAxis(horizontalAxisName, 0f);
			CrossPlatformInputManager.SetAxis(verticalAxisName, 0f);
		}
	}
}
