using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The katana, slot 7. The local player's copy (setClone) attacks on Fire and hurts what is in
/// reach in front of it.
/// </summary>
public class SwordAttack : Photon.MonoBehaviour
{
	public GameObject sword;
	public float damage = 50f;
	public float reach = 2.5f;
	private bool clone = false;

	public void setClone()
	{
		clone = true;
	}

	void Update()
	{
		if (clone && CrossPlatformInputManager.GetButtonDown("Fire"))
		{
			photonView.RPC("Attack", PhotonTargets.All);
		}
	}

	public void MeleeAttack()
	{
		StartCoroutine(swing());
		if (!clone)
		{
			return;
		}
		foreach (Collider hit in Physics.OverlapSphere(transform.position, reach))
		{
			if (Vector3.Dot(transform.forward, hit.transform.position - transform.position) > 0f)
			{
				BasicLauncher.hitObject(hit.transform, damage);
			}
		}
	}

	IEnumerator swing()
	{
		sword.transform.localRotation = Quaternion.Euler(60f, 0f, 0f);
		yield return new WaitForSeconds(0.2f);
		sword.transform.localRotation = Quaternion.identity;
	}
}
