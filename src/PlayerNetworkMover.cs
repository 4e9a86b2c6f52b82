/*
 * Drives one networked player object on every client. On the owner's copy, Start turns on input,
 * cameras and HUD links found through NetworkManager. Other copies store the position, rotation,
 * health and animation values read in OnPhotonSerializeView, and the UpdateData coroutine eases
 * the object toward them. Damage, firing, melee, lightning and the character 16 invisibility
 * arrive as RPCs run on each copy. On the owner, a killing hit credits the killer via scoreUp,
 * raises SendNetworkMessage and RespawnMe, and network-destroys the body after 3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerNetworkMover : Photon.MonoBehaviour
{
	/// <summary>
	/// Latest state received from the owner; remote copies lerp toward these values each frame.
	/// </summary>
	private Vector3 position;
	private Quaternion rotation;
	private bool aim, jump;
	private bool isFiring;
	/// <summary>
	/// Lerp factor per second: at 60 fps, 10 times Time.deltaTime is about 0.17, so each frame
	/// closes about 17% of the remaining gap.
	/// </summary>
	private float smoothing = 10f;
	public GameObject karakter;
	private float speed;
	private Quaternion rot;
	/// <summary>
	/// Makes the owner's kill credit, message and respawn run once even if more hits arrive after
	/// death.
	/// </summary>
	private bool dead = false;
	public BasicLauncher launcher;
	private Text hp;
	private float health = 100f;
	private float maxHealth = 100f;
	public GameObject silah;
	public GameObject fpc;
	/// <summary>
	/// Makes UpdateData snap to the first values instead of lerping; it is cleared on the first
	/// run.
	/// </summary>
	private bool initialLoad = true;
	public GameObject nameMesh;
	private Image hurt;
	public SwordAttack swordScript;
	public LightningBolt lightningScript;
	public LadderScontroller ladder;
	private Animator anim;

	public UnityStandardAssets.Characters.FirstPerson.FirstPersonController fpsCont;

	public delegate void Respawn(float time);

	public event Respawn RespawnMe;

	public GameObject puff;

	private bool doc;

	/// <summary>
	/// invisMine tracks the owner's gray-overlay state; invisClone marks a remote copy currently
	/// moved to the invisibility layer.
	/// </summary>
	private bool invisMine, invisClone;
	private Image grayOverlay;
	public AudioClip poof;
	public AudioSource audioSource;

	public delegate void SendMessage(string MessageOverlay);

	public event SendMessage SendNetworkMessage;
	private int charact = 1;
	private int weapon = 1;
	public GameObject karakter2;
	public ChangeCharacter chChr;
	public ChangeWeapon chWpn;
	public Rigidbody rigBody;
	public BasicInputExample basicInput;
	public Camera cam1;
	public Camera cam2;

	public ToonCharacterController toonCharacterController;
	public CharacterController charCont;
	private NetworkManager nm;
	public GameObject deathCamera;

	void Start()
	{
		// Read from the owner's properties, so every client builds the same model, weapon and
		// health for this player.
		weapon = (int)photonView.owner.customProperties["Weapon"];
		charact = (int)photonView.owner.customProperties["Character"];
		anim = karakter2.GetComponent<Animator>();
		nameMesh.GetComponent<TextMesh>().text = photonView.owner.name;
		chChr.changeClicked(charact);
		chWpn.ChangeClicked(weapon);
		launcher.Start2(weapon, charact);
		ladder.setWeapon(weapon);
        lightningScript.setCharacter(charact);

		setHealth(charact);
		// Remote copies get the launcher's fake setup; only the owner turns on movement, gravity
		// and cameras.
		if (!photonView.isMine)
		{
			launcher.setFakes();
		}
		if (photonView.isMine)
		{
			rigBody.useGravity = true;
			fpsCont.enabled = true;
			fpsCont.setCharacter(charact);
			// Weapon 7 sets up swordScript, weapon 8 lightningScript, and any other weapon enables
			// the launcher and basicInput.
			if (weapon == 7)
			{
				swordScript.setClone();
			}
			else if (weapon == 8)
			{
				lightningScript.setClone();
			}
			else
			{
				launcher.enabled = true;
				basicInput.enabled = true;
				basicInput.setWeapon(weapon);
			}

			cam1.enabled = true;
			cam2.enabled = true;
			// SetLayer is needed as well because a layer set on a parent does not pass to its
			// children.
			silah.layer = 8;
			SetLayer(8, silah.transform);
			karakter.layer = 9;
			// These lookups are by name, so the scene needs objects named HP and NetworkManager;
			// the hurt flash is set to alpha 0 before it is activated.
			hp = GameObject.Find("HP").GetComponent<Text>();
			hp.text = health.ToString() + "%";
			nm = GameObject.Find("NetworkManager").GetComponent<NetworkManager>();
			GameObject go = nm.getHurt();
			hurt = go.GetComponent<Image>();
			hurt.CrossFadeAlpha(0f, 0.0f, false);
			go.SetActive(true);
			nameMesh.SetActive(false);
			// Only character 16 links the gray overlay that the powerup code fades.
			if (charact == 16)
			{
				GameObject go2 = nm.getGrayOverlay();
				grayOverlay = go2.GetComponent<Image>();
				grayOverlay.CrossFadeAlpha(0f, 0.0f, false);
				go2.SetActive(true);
			}
		}
		else
		{
			// Remote copies start from their spawn transform so UpdateData has a target before any
			// stream data arrives.
			position = transform.position;
			rotation = transform.rotation;
			rot = fpc.transform.rotation;
			StartCoroutine("UpdateData");
		}
	}

	/// <summary>
	/// Sets max and current health by character group, e.g. character 5 gets 140; unlisted
	/// characters keep the default of 100, and character 13 also starts regeneration.
	/// </summary>
	private void setHealth(int character)
	{
		//120
		if (character == 2 || character == 8 || character == 17 || character == 25 || character == 29)
		{
			health = 120;
			maxHealth = 120;
		}
		//130
		if (character == 22 || character == 15)
		{
			health = 130;
			maxHealth = 130;
		}
		//140
		if (character == 5 || character == 9)
		{
			health = 140;
			maxHealth = 140;
		}
		//110
		if (character == 6)
		{
			health = 110;
			maxHealth = 110;
		}
		//80
		if (character == 24 || character == 11)
		{
			health = 80;
			maxHealth = 80;
		}
		//90
		if (character == 27)
		{
			health = 90;
			maxHealth = 90;
		}
		if (character == 13)
		{
			StartCoroutine(regeneration());
		}
        Debug.Log("Health : " + health);
	}

    public bool isHealthFull()
    {
       if(this.health == this.maxHealth)
        {
			return true;
        }
		return false;
	}

	/// <summary>
	/// Adds 50 and caps at maxHealth, e.g. 90 of 120 becomes 120; only the owner's HUD text
	/// changes.
	/// </summary>
	public void healthPowerup()
	{
		this.health += 50;
		if(this.health > maxHealth)
        {
			this.health = maxHealth;
        }
		if (photonView.isMine)
		{
			hp.text = health.ToString() + "%";
		}
	}

	/// <summary>
	/// Each second adds 1 while health is above 0 and below 100, then starts itself again, so it
	/// repeats for the object's lifetime.
	/// </summary>
	IEnumerator regeneration()
	{
		yield return new WaitForSeconds(1);
		if (health < 100 && health > 0)
		{
			health += 1;
		}
		if (photonView.isMine)
		{
			hp.text = health.ToString() + "%";
		}
		StartCoroutine(regeneration());
	}

	void Update()
	{
		// Releasing Powerup on the owner sends Invis to all clients and shows the gray overlay for
		// 5 seconds; holding Fire as character 16 clears it early.
		if (photonView.isMine && UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp("Powerup"))
		{
			invisMine = true;
			gameObject.GetComponent<PhotonView>().RPC("Invis", PhotonTargets.All);
			audioSource.PlayOneShot(poof);
			if (photonView.isMine)
			{
				grayOverlay.CrossFadeAlpha(1f, 0.3f, false);
				StartCoroutine(InvisDeactivated2());
			}
		}

		if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Fire") && charact == 16 && invisMine)
		{
			invisMine = false;
			grayOverlay.CrossFadeAlpha(0f, 0.3f, false);
		}
	}


	IEnumerator InvisDeactivated2()
	{
		yield return new WaitForSeconds(5);
		grayOverlay.CrossFadeAlpha(0f, 0.3f, false);
		invisMine = false;
	}

	IEnumerator InvisActivated()
	{
		puff.SetActive(true);
		yield return new WaitForSeconds(0.25f);
		SetLayer(10, gameObject.transform);
	}
	IEnumerator InvisDeactivated(int delay)
	{
		yield return new WaitForSeconds(delay);
		if (invisClone)
		{
			invisClone = false;
			SetLayer(0, gameObject.transform);
			puff.SetActive(false);
		}
	}
	/// <summary>
	/// Only remote copies of character 16 react, and invisClone blocks a restart while hidden; the
	/// puff shows at once, the layer changes 0.25 seconds later, and both revert after 5 seconds.
	/// </summary>
	[PunRPC]
	public void Invis()
	{
		if (!photonView.isMine && charact == 16 && !invisClone)
		{
			invisClone = true;
			StartCoroutine(InvisActivated());
			StartCoroutine(InvisDeactivated(5));
		}
	}

	void FinishGame()
	{
		fpsCont.enabled = false;
		launcher.enabled = false;
		basicInput.enabled = false;
		cam1.enabled = false;
		cam2.enabled = false;
	}
	/// <summary>
	/// Sets the layer on trans and recursively on every descendant, however deep the hierarchy.
	/// </summary>
	void SetLayer(int newLayer, Transform trans)
	{
		trans.gameObject.layer = newLayer;
		foreach (Transform child in trans)
		{
			child.gameObject.layer = newLayer;
			if (child.childCount > 0)
				SetLayer(newLayer, child.transform);
		}
	}

	/// <summary>
	/// Runs every frame on remote copies; the NaN check skips the fpc rotation whenever any
	/// component of the received quaternion is NaN.
	/// </summary>
	IEnumerator UpdateData()
	{
		if (initialLoad)
		{
			initialLoad = false;
			transform.position = position;
			transform.rotation = rotation;
			fpc.transform.rotation = rot;
		}

		while (true)
		{
			transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * smoothing);
			transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * smoothing);

			if (fpc != null)
				if (!float.IsNaN(rot.x + rot.y + rot.z + rot.w))
					fpc.transform.rotation = Quaternion.Lerp(fpc.transform.rotation, rot, Time.deltaTime * smoothing);

			anim.SetFloat("Speed", speed);
			anim.SetBool("Jump", jump);
			yield return null;
		}
	}

	/// <summary>
	/// Both sides handle the same six values in the same order, so changing one side alone breaks
	/// every later cast; identity is sent when fpc is missing to keep the count fixed.
	/// </summary>
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(transform.position);
			stream.SendNext(transform.rotation);
			if (fpc != null)
			{
				stream.SendNext(fpc.transform.rotation);
			}
			else
			{
				stream.SendNext(Quaternion.identity);
			}
			stream.SendNext(health);
			stream.SendNext(anim.GetFloat("Speed"));
			stream.SendNext(anim.GetBool("Jump"));
		}
		else
		{
			position = (Vector3)stream.ReceiveNext();
			rotation = (Quaternion)stream.ReceiveNext();
			rot = (Quaternion)stream.ReceiveNext();
			health = (float)stream.ReceiveNext();
			speed = (float)stream.ReceiveNext();
			jump = (bool)stream.ReceiveNext();
		}
	}

	[PunRPC]
	public void GetShot(float damage, string enemyName)
	{
		// Runs on every copy, so health and the blink show on all clients; damage is truncated,
		// e.g. 12.7 removes 12, and health never goes below 0.
		health -= (int)damage;
		toonCharacterController.Blink(1, 0.05f, 20f, 20f, 20f);
		if (health <= 0)
		{
			health = 0;
		}
		if (photonView.isMine)
		{
			hp.text = health.ToString() + "%";
			hurt.CrossFadeAlpha(1f, 0.1f, false);
			StartCoroutine(fadeOut());
		}

		// Every copy strips movement and physics and is retagged Dead, which keeps it out of
		// NetworkManager's Player-tag searches.
		if (health <= 0)
		{
			Destroy(fpsCont);
			Destroy(charCont);
			Destroy(rigBody);
			nameMesh.SetActive(false);
			fpc.SetActive(false);
			toonCharacterController.Decapitate(true, 0.1f, new Vector3(Random.Range(-30, 30), Random.Range(20, 30), Random.Range(-30, 30)));
			gameObject.tag = "Dead";
		}
		// Only the owner credits the killer, sends the kill line and asks for a respawn in 3
		// seconds, once because of dead.
		if (health <= 0 && photonView.isMine && !dead)
		{
			deathCamera.SetActive(true);
			dead = true;

			photonView.RPC("scoreUp", PhotonTargets.All, enemyName);

			if (SendNetworkMessage != null)
			{
				SendNetworkMessage(enemyName + " killed " + PhotonNetwork.player.name);
			}

			if (RespawnMe != null)
			{
				RespawnMe(3);
			}
			StartCoroutine(destroyBody(gameObject));

			if (weapon == 4)
			{
				nm.closeZoom();
				basicInput.closeZoom();
			}
		}
	}
	IEnumerator fadeOut()
	{
		yield return new WaitForSeconds(0.1f);
		hurt.CrossFadeAlpha(0f, 0.1f, false);
	}

	/// <summary>
	/// Sent to all clients, but only a client whose player name equals killer adds a point, so
	/// every player with that name scores.
	/// </summary>
	[PunRPC]
	public void scoreUp(string killer)
	{
		if (PhotonNetwork.player.name == killer)
		{
			PhotonNetwork.player.AddScore(1);
		}
	}

	IEnumerator destroyBody(GameObject g)
	{
		yield return new WaitForSeconds(3f);
		PhotonNetwork.Destroy(g);
	}

	/// <summary>
	/// Like Attack and LightningAttack, it ends a remote character 16's invisibility at once by
	/// calling InvisDeactivated with no delay.
	/// </summary>
	[PunRPC]
	public void Fire()
	{
		if (launcher != null)
		{
			launcher.Fire();
		}
		if (!photonView.isMine && charact == 16)
		{
			StartCoroutine(InvisDeactivated(0));
		}
	}

	[PunRPC]
	public void Reload()
	{
		launcher.Reload();
	}

	[PunRPC]
	public void Attack()
	{
		swordScript.MeleeAttack();
		if (!photonView.isMine && charact == 16)
		{
			StartCoroutine(InvisDeactivated(0));
		}
	}

	[PunRPC]
	public void LightningAttack()
	{
		lightningScript.attack();
		if (!photonView.isMine && charact == 16)
		{
			StartCoroutine(InvisDeactivated(0));
		}
    }

	[PunRPC]
	public void StopLightningAttack()
    {
		this.lightningScript.stopAttack();
	}

	/// <summary>
	/// Only the owner writes the new properties, destroys this object and asks for a respawn in 2
	/// seconds; the new object reads the properties in its Start.
	/// </summary>
	public void changeCharacter(int [] para )
	{
		if (photonView.isMine )
		{
			ExitGames.Client.Photon.Hashtable PlayerCustomProps = new ExitGames.Client.Photon.Hashtable();
			PlayerCustomProps["Character"] = para[0];
			PlayerCustomProps["Weapon"] = para[1];
			PhotonNetwork.player.SetCustomProperties(PlayerCustomProps);
			PhotonNetwork.Destroy(gameObject);
            RespawnMe(2);
		}
	}
}
