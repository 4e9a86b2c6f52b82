/*
 * Turns the local player's virtual input into RPCs to every player each frame. Slots 5 and 6 fire
 * repeatedly while Fire is held, and other slots fire once per press. On slot 4, releasing Zoom
 * toggles the camera's field of view.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The local player's input for the launcher's slots: Fire, Reload, and the sniper's Zoom.
/// </summary>
public class BasicInputExample : Photon.MonoBehaviour
{
	public Camera cam;
	public float zoomedFieldOfView = 20f;
	public float fireRate = 0.1f;
	private float normalFieldOfView = 60f;
	private bool zoomed = false;
	private float nextFire;
	private int weapon = 1;

	void Start()
	{
		// Keeps the camera's starting view, so unzooming returns to it.
		normalFieldOfView = cam.fieldOfView;
	}

	public void setWeapon(int w)
	{
		weapon = w;
	}

	void Update()
	{
		//automatic slots fire while the button is held
		if (weapon == 5 || weapon == 6)
		{
			if (CrossPlatformInputManager.GetButton("Fire") && Time.time >= nextFire)
			{
				// With fireRate 0.1, a held button fires at most ten shots a second.
				nextFire = Time.time + fireRate;
				photonView.RPC("Fire", PhotonTargets.All);
			}
		}
		else if (CrossPlatformInputManager.GetButtonDown("Fire"))
		{
			photonView.RPC("Fire", PhotonTargets.All);
		}

		if (CrossPlatformInputManager.GetButtonDown("Reload"))
		{
			photonView.RPC("Reload", PhotonTargets.All);
		}

		if (weapon == 4 && CrossPlatformInputManager.GetButtonUp("Zoom"))
		{
			zoomed = !zoomed;
			cam.fieldOfView = zoomed ? zoomedFieldOfView : normalFieldOfView;
		}
	}

	public void closeZoom()
	{
		zoomed = false;
		cam.fieldOfView = normalFieldOfView;
	}
}
