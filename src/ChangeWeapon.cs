/*
 * Lets the player pick one of nine weapon objects, keeps exactly one of them active, and shows
 * whether that weapon is owned. It works like the character selector. Picks start in
 * ChangeClicked, from Awake with "last_weapon" or later from the UI. The pick is kept in
 * activeWeapon, and ownership is read from PlayerPrefs keys "weapon<n>", with weapon 1 always
 * owned. Each pick is reported to the lobby manager or settings controller, and a locked pick is
 * reported as 1. The play button appears only when cc reports that the character is unlocked too.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeWeapon : MonoBehaviour {
	
	public GameObject Weapon1;
	public GameObject Weapon2;
	public GameObject Weapon3;
	public GameObject Weapon4;
	public GameObject Weapon5;
	public GameObject Weapon6;
	public GameObject Weapon7;
	public GameObject Weapon8;
	public GameObject Weapon9;
	
	public GameObject lockedPanel;
	public GameObject playBtn;
	
	public GameObject weaponBuy;
	public Text weaponText;
	
	public LobbyNetworkManager lobbyNetworkMng;
	public ChangeCharacter cc;

	public SettingsController sc;

	public GameObject errorAlert;
	public InputField alertDetail;

	public Purchaser purchaser;
	
	/// <summary>
	/// Weapon 1 needs no unlock.
	/// </summary>
	int activeWeapon = 1;

	void Awake () {

		// Restores the last stored weapon, or weapon 1 if none is stored.
		int weaponClicked = PlayerPrefs.GetInt ("last_weapon", 1);

		ChangeClicked (weaponClicked);
	}

	void Start () {
		
		if (purchaser == null) {
			purchaser = GameObject.FindGameObjectWithTag("purchaser").GetComponent<Purchaser>();
		}
	}
	
	public int getActiveWeapon() {
		return activeWeapon;
	}

	public void ChangeClicked(int button) {
		
		// Each branch activates one weapon and disables the other eight. A value outside 1–9
		// leaves the objects as they are but still sets activeWeapon.
		if (button == 1) {
			
			Weapon1.SetActive(true);
			Weapon2.SetActive(false);
			Weapon3.SetActive(false);
			Weapon4.SetActive(false);
			Weapon5.SetActive(false);
			Weapon6.SetActive(false);
			Weapon7.SetActive(false);
			Weapon8.SetActive(false);
			Weapon9.SetActive(false);
			
		} else if (button == 2) {
		
			Weapon1.SetActive(false);
			Weapon2.SetActive(true);
			Weapon3.SetActive(false);
			Weapon4.SetActive(false);
			Weapon5.SetActive(false);
			Weapon6.SetActive(false);
			Weapon7.SetActive(false);
			Weapon8.SetActive(false);
			Weapon9.SetActive(false);
			
		} else if (button == 3) {
		
			Weapon1.SetActive(false);
			Weapon2.SetActive(false);
			Weapon3.SetActive(true);
			Weapon4.SetActive(false);
			Weapon5.SetActive(false);
			Weapon6.SetActive(false);
			Weapon7.SetActive(false);
			Weapon8.SetActive(false);
			Weapon9.SetActive(false);
			
		} else if (button == 4) {
		
			Weapon1.SetActive(false);
			Weapon2.SetActive(false);
			Weapon3.SetActive(false);
			Weapon4.SetActive(true);
			Weapon5.SetActive(false);
			Weapon6.SetActive(false);
			Weapon7.SetActive(false);
			Weapon8.SetActive(false);
			Weapon9.SetActive(false);
			
		} else if (button == 5) {
		
			Weapon1.SetActive(false);
			Weapon2.SetActive(false);
			Weapon3.SetActive(false);
			Weapon4.SetActive(false);
			Weapon5.SetActive(true);
			Weapon6.SetActive(false);
			Weapon7.SetActive(false);
			Weapon8.SetActive(false);
			Weapon9.SetActive(false);
			
		} else if (button == 6) {
		
			Weapon1.SetActive(false);
			Weapon2.SetActive(false);
			Weapon3.SetActive(false);
			Weapon4.SetActive(false);
			Weapon5.SetActive(false);
			Weapon6.SetActive(true);
			Weapon7.SetActive(false);
			Weapon8.SetActive(false);
			Weapon9.SetActive(false);
			
		} else if (button == 7) {
		
			Weapon1.SetActive(false);
			Weapon2.SetActive(false);
			Weapon3.SetActive(false);
			Weapon4.SetActive(false);
			Weapon5.SetActive(false);
			Weapon6.SetActive(false);
			Weapon7.SetActive(true);
			Weapon8.SetActive(false);
			Weapon9.SetActive(false);
			
		} else if (button == 8) {
		
			Weapon1.SetActive(false);
			Weapon2.SetActive(false);
			Weapon3.SetActive(false);
			Weapon4.SetActive(false);
			Weapon5.SetActive(false);
			Weapon6.SetActive(false);
			Weapon7.SetActive(false);
			Weapon8.SetActive(true);
			Weapon9.SetActive(false);
			
		} else if (button == 9) {
		
			Weapon1.SetActive(false);
			Weapon2.SetActive(false);
			Weapon3.SetActive(false);
			Weapon4.SetActive(false);
			Weapon5.SetActive(false);
			Weapon6.SetActive(false);
			Weapon7.SetActive(false);
			Weapon8.SetActive(false);
			Weapon9.SetActive(true);
			
		}
		
		activeWeapon = button;
		
		// Without a locked panel, only the shown weapon and activeWeapon change, and nothing is
		// reported.
		if (lockedPanel == null) {
			return;
		}
		
		string key = "weapon" + button;
		// Names for buttons 2 to 9 in order; weapon 1 is never locked, so it needs none.
		string[] weap = new string[]{"SHOTGUN", "BAZOOKA", "SNIPER", "M16", "M247", "KATANA", "TESLA", "GRENADE"};

		if (PlayerPrefs.GetInt(key, 0) == 0 && button != 1) {
			
			lockedPanel.SetActive(true);
			playBtn.SetActive(false);
			weaponBuy.SetActive(true);
			
			string price = string.Empty;
			// Weapon prices use the negated number, for example "-4", so they share
			// purchaser.prices with character prices keyed "4" without clashing.
			purchaser.prices.TryGetValue((-button).ToString(), out price);
			
			// Example: button 9 reads weap[7], which is "GRENADE".
			weaponText.text = "UNLOCK " + weap[button-2] + " " + price;

			// A locked weapon is reported as weapon 1.
			if (lobbyNetworkMng != null) {
				lobbyNetworkMng.weaponChangeClicked2(1);
			} else {
				sc.weaponChangeClicked(1);
			}
			
		} else {
			
			// The panel and play button change only if the character is also unlocked.
			if (cc.isCharacterUnlocked()) {
				lockedPanel.SetActive(false);
				playBtn.SetActive(true);
			}
			weaponBuy.SetActive(false);

			if (lobbyNetworkMng != null) {
				lobbyNetworkMng.weaponChangeClicked2(button);
			} else {
				sc.weaponChangeClicked(button);
			}
		}
		
	}
	
	/// <summary>
	/// Shows weapon 1 again and reports it, but leaves activeWeapon and the locked panel unchanged.
	/// </summary>
	public void returnOpenWeapon () {
		
		Weapon1.SetActive(true);
		Weapon2.SetActive(false);
		Weapon3.SetActive(false);
		Weapon4.SetActive(false);
		Weapon5.SetActive(false);
		Weapon6.SetActive(false);
		Weapon7.SetActive(false);
		Weapon8.SetActive(false);
		Weapon9.SetActive(false);
		
		weaponBuy.SetActive(false);
		
		if (lobbyNetworkMng != null) {
			lobbyNetworkMng.weaponChangeClicked2(1);
		} else {
			sc.weaponChangeClicked(1);
		}
		
	}
    
	/// <summary>
	/// Weapons 3 and 9 cannot be bought; they only clear the buy panel once their stored flag is 1,
	/// and a missing key reads 0 and shows the alert.
	/// </summary>
	public void unlockWeapon () {
		
		if (activeWeapon != 3 && activeWeapon != 9) {
			purchaser.BuyWeapon(activeWeapon);
		} else if (activeWeapon == 3) {
			if (PlayerPrefs.GetInt("weapon3") == 1) {
				if (cc.isCharacterUnlocked()) {
					lockedPanel.SetActive(false);
					playBtn.SetActive(true);
				}
				weaponBuy.SetActive(false);
			} else {
				errorAlert.SetActive(true);
				alertDetail.text = "Unlocks with Achievements";
			}
		} else if (activeWeapon == 9) {
			if (PlayerPrefs.GetInt("weapon9") == 1) {
				if (cc.isCharacterUnlocked()) {
					lockedPanel.SetActive(false);
					playBtn.SetActive(true);
				}
				weaponBuy.SetActive(false);
			} else {
				errorAlert.SetActive(true);
				alertDetail.text = "Complete <color=#A1EABAFF>Green</color> Achievements to Unlock GRENADE";
			}
		}
	}

	/// <summary>
	/// Stores the flag, updates the panels and reports the weapon, then repeats ChangeClicked. That
	/// call takes the unlocked branch and reports the weapon a second time.
	/// </summary>
	public void unlockWeaponPassed (int weaponNumber) {

		string key = "weapon" + weaponNumber;
			
		PlayerPrefs.SetInt(key, 1);
			
		if (cc.isCharacterUnlocked()) {
			lockedPanel.SetActive(false);
			playBtn.SetActive(true);
		}
		weaponBuy.SetActive(false);
			
		if (lobbyNetworkMng != null) {
			lobbyNetworkMng.weaponChangeClicked2(weaponNumber);
		} else {
			sc.weaponChangeClicked(weaponNumber);	
		}

		ChangeClicked(weaponNumber);
	}
	
    /// <summary>
    /// Uses activeWeapon, so it answers for the last pick.
    /// </summary>
    public bool isWeaponUnlocked() {
    
    	string key = "weapon" + activeWeapon;
    	
		if (PlayerPrefs.GetInt(key, 0) != 0 || activeWeapon == 1) {
			return true;
		} else {
			return false;
		}
    }

	/// <summary>
	/// Reports weapon 1 and leaves the shown weapon unchanged.
	/// </summary>
	public void restoreFinished() {
    
		if (lobbyNetworkMng != null) {
			lobbyNetworkMng.weaponChangeClicked2(1);
		} else {
			sc.weaponChangeClicked(1);	
		}
    }

}
