/*
 * Runs the lightning weapon. On the copy marked by setClone, Update turns a Fire press into a
 * LightningAttack RPC and a release into a StopLightningAttack RPC, both sent to all players.
 * attack starts the zap coroutine, which redraws the line from the muzzle to the hit point once
 * per tick, and stopAttack ends it. Only the clone spends ammo and deals damage, through
 * BasicLauncher.hitObject. setCharacter scales damage and ammo with BasicLauncher's perk tables
 * and refills the ammo.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The tesla, slot 8. While Fire is held the bolt shows; on the local player's copy (setClone) it
/// hurts what its ray hits at every tick, a round of ammo a tick.
/// </summary>
public class LightningBolt : Photon.MonoBehaviour
{
	public LineRenderer line;
	public Transform muzzle;
	public Camera cam;
	public float range = 30f;
	public float tick = 0.1f;
	private float damage = 5f;
	private int maxAmmo = 100;
	private int ammo = 100;
	private bool clone = false;

	public void setCharacter(int character)
	{
		damage *= BasicLauncher.damageBonus(character);
		// An integer percent: 100 ammo at 120 gives 120, and at 150 gives 150.
		maxAmmo = maxAmmo * BasicLauncher.ammoBonus(character) / 100;
		ammo = maxAmmo;
	}

	public void setClone()
	{
		clone = true;
	}

	void Update()
	{
		if (!clone)
		{
			return;
		}
		if (CrossPlatformInputManager.GetButtonDown("Fire"))
		{
			photonView.RPC("LightningAttack", PhotonTargets.All);
		}
		if (CrossPlatformInputManager.GetButtonUp("Fire"))
		{
			photonView.RPC("StopLightningAttack", PhotonTargets.All);
		}
	}

	public void attack()
	{
		line.enabled = true;
		// Started by name so that StopCoroutine("zap") in stopAttack can stop it.
		StartCoroutine("zap");
	}

	public void stopAttack()
	{
		StopCoroutine("zap");
		line.enabled = false;
	}

	IEnumerator zap()
	{
		while (true)
		{
			if (clone && ammo <= 0)
			{
				// When it runs dry, the clone broadcasts the stop so that every copy hides the
				// line.
				photonView.RPC("StopLightningAttack", PhotonTargets.All);
				yield break;
			}
			Ray ray = cam.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f));
			RaycastHit hit;
			bool struck = Physics.Raycast(ray, out hit, range);
			line.SetPosition(0, muzzle.position);
			line.SetPosition(1, struck ? hit.point : ray.origin + ray.direction * range);
			if (clone)
			{
				ammo--;
				if (struck)
				{
					BasicLauncher.hitObject(hit.transform, damage);
				}
			}
			yield return new WaitForSeconds(tick);
		}
	}

	public bool isAmmoFull()
	{
		return ammo == maxAmmo;
	}

	public void fullAmmo()
	{
		ammo = maxAmmo;
	}
}
