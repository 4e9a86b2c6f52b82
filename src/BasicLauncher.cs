using System.Collections;
using UnityEngine;

/// <summary>
/// The gun of slots 1-6 and 9. Fire uses a round of the clip; only the local player's copy casts
/// the ray that deals the damage, a remote copy (setFakes) only shows the shot.
/// </summary>
public class BasicLauncher : MonoBehaviour
{
	public Camera cam;
	public GameObject muzzleFlash;
	private int weapon = 1;
	private float damage = 20f;
	private int clipSize = 12;
	private int clip = 12;
	private int maxAmmo = 60;
	private int ammo = 60;
	private float range = 100f;
	private float spread = 0.02f;
	private bool fake = false;

	public void Start2(int weapon, int character)
	{
		this.weapon = weapon;
		//shotgun
		if (weapon == 2)
		{
			damage = 50f;
			clipSize = 6;
			maxAmmo = 30;
			range = 25f;
			spread = 0.06f;
		}
		//bazooka
		if (weapon == 3)
		{
			damage = 100f;
			clipSize = 1;
			maxAmmo = 6;
			range = 80f;
			spread = 0.01f;
		}
		//sniper
		if (weapon == 4)
		{
			damage = 90f;
			clipSize = 5;
			maxAmmo = 20;
			range = 300f;
			spread = 0.005f;
		}
		//m16
		if (weapon == 5)
		{
			damage = 15f;
			clipSize = 30;
			maxAmmo = 120;
			spread = 0.03f;
		}
		//m247
		if (weapon == 6)
		{
			damage = 12f;
			clipSize = 60;
			maxAmmo = 180;
			spread = 0.04f;
		}
		//grenade
		if (weapon == 9)
		{
			damage = 80f;
			clipSize = 1;
			maxAmmo = 8;
			range = 40f;
			spread = 0.02f;
		}

		damage *= damageBonus(character);
		maxAmmo = maxAmmo * ammoBonus(character) / 100;
		//accuracy
		if (character == 4 || character == 22)
		{
			spread *= 0.9f;
		}
		if (character == 3 || character == 7 || character == 17 || character == 19 || character == 28)
		{
			spread *= 0.8f;
		}
		if (character == 26 || character == 27)
		{
			spread *= 0.7f;
		}
		if (character == 23 || character == 24)
		{
			spread *= 0.6f;
		}
		//2x clip size
		if (character == 10)
		{
			clipSize *= 2;
		}
		clip = clipSize;
		ammo = maxAmmo;
	}

	// The Damage perks of ChangeCharacter's ability texts, as a factor.
	public static float damageBonus(int character)
	{
		if (character == 23)
		{
			return 0.9f;
		}
		if (character == 13 || character == 15)
		{
			return 1.1f;
		}
		if (character == 3 || character == 8 || character == 12 || character == 18 || character == 29)
		{
			return 1.2f;
		}
		if (character == 4 || character == 6)
		{
			return 1.25f;
		}
		if (character == 21)
		{
			return 1.3f;
		}
		if (character == 11)
		{
			return 1.4f;
		}
		return 1f;
	}

	// The Ammo perks, in percent.
	public static int ammoBonus(int character)
	{
		if (character == 2 || character == 14 || character == 18)
		{
			return 120;
		}
		if (character == 28)
		{
			return 140;
		}
		if (character == 10)
		{
			return 150;
		}
		return 100;
	}

	// A hit on another player's object sends it GetShot; a hit on a barrel wears it down.
	public static void hitObject(Transform target, float damage)
	{
		if (target.tag == "Player" && !target.GetComponent<PhotonView>().isMine)
		{
			target.GetComponent<PhotonView>().RPC("GetShot", PhotonTargets.All, damage, PhotonNetwork.player.name);
		}
		Barrel barrel = target.GetComponent<Barrel>();
		if (barrel != null)
		{
			barrel.GetShotBarrel(damage, PhotonNetwork.player.name);
		}
	}

	public void setFakes()
	{
		fake = true;
	}

	public void Fire()
	{
		if (clip <= 0)
		{
			return;
		}
		clip--;
		StartCoroutine(flash());
		if (fake)
		{
			return;
		}

		float x = Screen.width / 2 + Random.Range(-spread, spread) * Screen.height;
		float y = Screen.height / 2 + Random.Range(-spread, spread) * Screen.height;
		Ray ray = cam.ScreenPointToRay(new Vector3(x, y, 0f));
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, range))
		{
			hitObject(hit.transform, damage);
			//bazooka and grenade push what they hit
			if (weapon == 3 || weapon == 9)
			{
				ImpactReceiver impact = hit.transform.GetComponent<ImpactReceiver>();
				if (impact != null)
				{
					impact.AddImpact(ray.direction);
				}
			}
		}
	}

	IEnumerator flash()
	{
		muzzleFlash.SetActive(true);
		yield return new WaitForSeconds(0.05f);
		muzzleFlash.SetActive(false);
	}

	public void Reload()
	{
		int need = clipSize - clip;
		if (need > ammo)
		{
			need = ammo;
		}
		clip += need;
		ammo -= need;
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
