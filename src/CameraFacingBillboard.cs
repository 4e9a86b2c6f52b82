using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
	// Update is called once per frame
	void Update () {

		// Points the forward axis at the camera tagged MainCamera, which must exist.
		transform.LookAt(Camera.main.transform);
	}
}
