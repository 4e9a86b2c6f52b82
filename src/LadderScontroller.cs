/*
 * Handles the player's trigger contacts. Touching a ladder-tagged trigger lifts the object with
 * gravity and the collider off, and touching an ammo or health pickup refills the player and hides
 * the pickup for 30 seconds.
 */
using UnityEngine;
using System.Collections;

public class LadderScontroller : MonoBehaviour {
	private bool canClimb;
	public GameObject gunObject;
	public BasicLauncher silah;
	public LightningBolt lightning;
	public BoxCollider coll;
	public PlayerNetworkMover mover;
	private float volume;
	private float speed = 25f;
	private int weapon = 1;

	void Start () {
	}

	public void setWeapon(int w)
	{
		this.weapon = w;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "ladder") {
			canClimb = true;
			gameObject.GetComponent<Rigidbody>().useGravity = false;
			coll.enabled = false;
			// The climb ends after 0.5 s even if the trigger is still overlapped, so at speed 25
			// the object rises about 12.5 units per ladder touch.
			StartCoroutine(disableJump());
		}

		if(other.gameObject.tag == "ammo")
		{
			if(weapon == 8)
			{
				if(!lightning.isAmmoFull())
				{
					lightning.fullAmmo();
					hideAmmo(other.gameObject);
				}
			}else{
				if(!silah.isAmmoFull())
				{
					gunObject.GetComponent<BasicLauncher>().fullAmmo();
					hideAmmo(other.gameObject);
				}
			}
		}

		if(other.gameObject.tag == "health")
		{
			if(!mover.isHealthFull())
			{
				StartCoroutine(upHealth());
				hideAmmo(other.gameObject);
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
			if(other.gameObject.tag == "ladder"){
				canClimb = false;
				gameObject.GetComponent<Rigidbody>().useGravity = true;
				coll.enabled = true;
			}
	}

	IEnumerator upHealth()
	{
		yield return new WaitForSeconds(0.2f);
		mover.healthPowerup();
	}

	void Update()
	{
		if(canClimb){
			gameObject.transform.Translate(Vector3.up * Time.deltaTime * speed);
		}
	}

	IEnumerator disableJump()
	{
		yield return new WaitForSeconds(0.5f);
		canClimb = false;
		gameObject.GetComponent<Rigidbody>().useGravity = true;
		coll.enabled = true;
	}
	
	private void hideAmmo(GameObject gO)
	{
		gO.SetActive(false);
		// The respawn coroutine runs on the NetworkManager's component, so the 30 s wait does not
		// depend on this object staying active.
		GameObject.Find("NetworkManager").GetComponent<NetworkManager>().StartCoroutine(showAmmo(gO));
	}

	private IEnumerator showAmmo(GameObject gO)
	{
		yield return new WaitForSeconds(30f);
		gO.SetActive (true);
	}
}
