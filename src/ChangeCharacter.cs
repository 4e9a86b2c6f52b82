/*
 * Shows one of 29 numbered characters on a skinned model by swapping its material, mesh and
 * particle effect, and fills in the character's name, ability text and unlock state. A pick starts
 * in changeClicked, from Awake with the stored "last_character" or later from UI calls. The shown
 * character is kept in activeCharacter, and the unlock and purchase methods read it. Ownership is
 * read from PlayerPrefs keys "char<n>", and character 1 always counts as owned. Each pick is
 * passed on to the lobby manager when one is set, or else to the settings controller, and a locked
 * pick is passed on as 1. The play button works with the weapon selector, so both must be unlocked
 * before it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeCharacter : MonoBehaviour {

	/// <summary>
	/// Renderer whose material and sharedMesh are replaced on every pick.
	/// </summary>
	public SkinnedMeshRenderer rend;
	
	/// <summary>
	/// Materials mostly match the button of the same number, but button 10 uses mat11 and button 12
	/// uses mat10.
	/// </summary>
	public Material mat1;
	public Material mat2;
	public Material mat3;
	public Material mat4;
	public Material mat5;
	public Material mat6;
	public Material mat7;
	public Material mat8;
	public Material mat9;
	public Material mat10;
	public Material mat11;
	public Material mat12;
	public Material mat13;

	public Material mat14;
	public Material mat15;
	public Material mat16;
	public Material mat17;
	public Material mat18;
	public Material mat19;
	public Material mat20;
	public Material mat21;
	public Material mat22;
	public Material mat23;
	public Material mat24;
	public Material mat25;
	public Material mat26;
	public Material mat27;
	public Material mat28;
	public Material mat29;

	/// <summary>
	/// Most characters share microMale; the other meshes are each used by one or two buttons in
	/// changeClicked.
	/// </summary>
	public Mesh microMale;
	public Mesh microFemale;
	public Mesh microFemaleJeansDouble;
	public Mesh microFemaleJeans;
	public Mesh microMaleWizard;
	public Mesh microMaleHalloween;
	public Mesh microFemaleJeansDoublePigtail;
	public Mesh microMaleSnowman;
	public Mesh microMaleElf;
	public Mesh microMaleSanta;
	/// <summary>
	/// All three effects are switched off at the start of each pick, then at most one is switched
	/// on: mel for 2, glow for 17 and disco for 29.
	/// </summary>
	public GameObject discoParticle;
	public GameObject melParticle;
	public GameObject glowParticle;
	
	/// <summary>
	/// When charName is null, changeClicked stops after the visual swap, before any text,
	/// activeCharacter or lock handling.
	/// </summary>
	public Text charName;
	public InputField abil;
	public GameObject lockedPanel;
	public GameObject playBtn;
	public GameObject characterBuy;
	public Text characterText;
	
	/// <summary>
	/// When this is null, sc gets the pick instead, so one of the two must be assigned.
	/// </summary>
	public LobbyNetworkManager lobbyNetworkMng;
	public ChangeWeapon cw;

	public SettingsController sc;

	public GameObject errorAlert;
	public InputField alertDetail;

	public Purchaser purchaser;

	/// <summary>
	/// Starts at 1, the character that needs no unlock.
	/// </summary>
	int activeCharacter = 1;

	void Awake () {

		// Restores the last stored pick, or character 1 if none is stored.
		int characterClicked = PlayerPrefs.GetInt ("last_character", 1);

		changeClicked (characterClicked);
	}

	void Start () {
		
		// If purchaser is not assigned, it is looked up by the "purchaser" tag; the lookup is
		// needed before a locked pick can read a price.
		if (purchaser == null) {
			purchaser = GameObject.FindGameObjectWithTag("purchaser").GetComponent<Purchaser>();
		}
	}

	public int getActiveCharacter() {
		return activeCharacter;
	}

	/// <summary>
	/// Runs in three stages. First the model is reset and given the new look. Then the label texts
	/// are set and activeCharacter is updated. Last, the lock state decides whether the buy panel
	/// or the play button is shown. A null label or a null locked panel ends the call before the
	/// later stages.
	/// </summary>
	public void changeClicked (int button) {
	
		discoParticle.SetActive(false);
		melParticle.SetActive (false);
		glowParticle.SetActive (false);

		// Values outside 1–29 leave the model as it is but still go through the stages below.
		if (button == 1) {
				
			rend.material = mat1;
			rend.sharedMesh = microMale;
		
		} else if (button == 2) {
				
			rend.material = mat2;
			rend.sharedMesh = microMale;
			melParticle.SetActive (true);
		
		} else if (button == 3) {
				
			rend.material = mat3;
			rend.sharedMesh = microMale;
		
		} else if (button == 4) {
				
			rend.material = mat4;
			rend.sharedMesh = microMale;
		
		} else if (button == 5) {
				
			rend.material = mat5;
			rend.sharedMesh = microMale;
		
		} else if (button == 6) {
				
			rend.material = mat6;
			rend.sharedMesh = microFemaleJeansDouble;
		
		} else if (button == 7) {
				
			rend.material = mat7;
			rend.sharedMesh = microFemaleJeans;
		
		} else if (button == 8) {
				
			rend.material = mat8;
			rend.sharedMesh = microMale;
		
		} else if (button == 9) {
				
			rend.material = mat9;
			rend.sharedMesh = microMale;
		
		} else if (button == 10) {
				
			rend.material = mat11;
			rend.sharedMesh = microMale;
		
		} else if (button == 11) {
				
			rend.material = mat12;
			rend.sharedMesh = microMaleWizard;
		
		} else if (button == 12) {
				
			rend.material = mat10;
			rend.sharedMesh = microMaleWizard;
		
		} else if (button == 13) {
				
			rend.material = mat13;
			rend.sharedMesh = microMale;
		
		} else if (button == 14) {
				
			rend.material = mat14;
			rend.sharedMesh = microMale;
		
		} else if (button == 15) {
				
			rend.material = mat15;
			rend.sharedMesh = microMale;
		
		} else if (button == 16) {
				
			rend.material = mat16;
			rend.sharedMesh = microMale;
		
		} else if (button == 17) {
				
			rend.material = mat17;
			rend.sharedMesh = microMaleHalloween;
			glowParticle.SetActive (true);
		
		} else if (button == 18) {

			rend.material = mat18;
			rend.sharedMesh = microMale;
		
		} else if (button == 19) {
				
			rend.material = mat19;
			rend.sharedMesh = microMale;
		
		} else if (button == 20) {
				
			rend.material = mat20;
			rend.sharedMesh = microFemaleJeansDoublePigtail;
		
		} else if (button == 21) {
				
			rend.material = mat21;
			rend.sharedMesh = microMale;
		
		} else if (button == 22) {
				
			rend.material = mat22;
			rend.sharedMesh = microMale;
		
		} else if (button == 23) {
				
			rend.material = mat23;
			rend.sharedMesh = microMale;
		
		} else if (button == 24) {
				
			rend.material = mat24;
			rend.sharedMesh = microFemale;
		
		} else if (button == 25) {
				
			rend.material = mat25;
			rend.sharedMesh = microMale;
		
		} else if (button == 26) {
				
			rend.material = mat26;
			rend.sharedMesh = microMaleSnowman;
		
		} else if (button == 27) {
				
			rend.material = mat27;
			rend.sharedMesh = microMaleElf;
		
		} else if (button == 28) {
				
			rend.material = mat28;
			rend.sharedMesh = microMaleSanta;
		
		} else if (button == 29) {
			
			rend.material = mat29;
			rend.sharedMesh = microMale;
			discoParticle.SetActive (true);
		
		}
		
		// Returning here leaves activeCharacter at the old value, so getActiveCharacter and the
		// unlock methods still refer to the earlier pick.
		if (charName == null) {
			return;
		}
		
		// Name and ability strings are display text only; nothing here applies the listed bonuses.
		if (button == 1) {
			charName.text = "NINBO";
			abil.text = "-";
		} else if (button == 2) {
			charName.text = "SKELLY";
			abil.text = "+20% Health, +20% Ammo";
		} else if (button == 3) {
			charName.text = "PIRATE PILT";
			abil.text = "+20% Damage, +20% Accuracy";
		} else if (button == 4) {
			charName.text = "UNDEAD YETI";
			abil.text = "+10% Accuracy, +25% Damage";
		} else if (button == 5) {
			charName.text = "BRAAINS";
			abil.text = "-10% Speed, +40% Health";
		} else if (button == 6) {
			charName.text = "ZUE";
			abil.text = "+10% Health, +25% Damage";
		} else if (button == 7) {
			charName.text = "ARCHER";
			abil.text = "+20% Accuracy, +20% Speed";
		} else if (button == 8) {
			charName.text = "CLIVE COP";
			abil.text = "+20% Health, +20% Damage";
		} else if (button == 9) {
			charName.text = "WOODLEY";
			abil.text = "+40% Health";
		} else if (button == 10) {
			charName.text = "CAPTAIN SPACEY";
			abil.text = "+50% Ammo, 2x Clip Size";
		} else if (button == 11) {
			charName.text = "WIZARD WADE";
			abil.text = "-20% Health, +40% Damage";
		} else if (button == 12) {
			charName.text = "WICKED WADE";
			abil.text = "+20% Damage, +20% Speed";
		} else if (button == 13) {
			charName.text = "DOC";
			abil.text = "+10% Damage, Regeneration";
		} else if (button == 14) {
			charName.text = "FRANKY FIRE";
			abil.text = "+20% Ammo, +20% Speed";
		} else if (button == 15) {
			charName.text = "KNIGHT KATO";
			abil.text = "+10% Damage, +30% Health";
		} else if (button == 16) {
			charName.text = "NINJA";
			abil.text = "+20% Speed, Invisibility(5 Sec.)";
		} else if (button == 17) {
			charName.text = "PUMKI";
			abil.text = "+20% Accuracy, +20% Health";
		} else if (button == 18) {
			charName.text = "RUMBO";
			abil.text = "+20% Ammo, +20% Damage";
		} else if (button == 19) {
			charName.text = "ASTRONAUT";
			abil.text = "+20% Accuracy, Superjump";
		} else if (button == 20) {
			charName.text = "GIRLIE GIRL";
			abil.text = "+40% Speed";
		} else if (button == 21) {
			charName.text = "MORTY THE MUMMY";
			abil.text = "-10% Speed, +30% Damage";
		} else if (button == 22) {
			charName.text = "CHEF";
			abil.text = "+10% Accuracy, +30% Health";
		} else if (button == 23) {
			charName.text = "SWAMPY";
			abil.text = "-10% Damage, +40% Accuracy";
		} else if (button == 24) {
			charName.text = "TEACHY TESS";
			abil.text = "-20% Health, +40% Accuracy";
		} else if (button == 25) {
			charName.text = "CONVICT 1475";
			abil.text = "+20% Speed, +20% Health";
		} else if (button == 26) {
			charName.text = "SNOWY";
			abil.text = "-10% Speed, +30% Accuracy";
		} else if (button == 27) {
			charName.text = "ELF";
			abil.text = "-10% Health, +30% Accuracy";
		} else if (button == 28) {
			charName.text = "SANTA";
			abil.text = "+20% Accuracy, +40% Ammo";
		} else if (button == 29) {
			charName.text = "DISCO";
			abil.text = "+20% Speed, +20% Health, +20% Damage";
		}
		
		activeCharacter = button;
		
		if (lockedPanel == null) {
			return;
		}

		string key = "char" + button;
		
		// Example: button 5 with no stored "char5" reads 0 and counts as locked, while button 1
		// skips this check.
		if (PlayerPrefs.GetInt(key, 0) == 0 && button != 1) {
						
			lockedPanel.SetActive(true);
			playBtn.SetActive(false);
			characterBuy.SetActive(true);
			
			string price = string.Empty;
			// Prices are keyed by the character number as text, for example "5". A missing key
			// leaves price null, so the label ends with a bare space.
			purchaser.prices.TryGetValue(button.ToString(), out price);
				
			characterText.text = "UNLOCK " + charName.text + " " + price;
			
			// While the pick is locked, character 1 is reported so that no unowned character is
			// passed on.
			if (lobbyNetworkMng != null) {
				lobbyNetworkMng.changeClicked2(1);
			} else {
				sc.changeClicked(1);
			}

		} else {
		
			// The locked panel and play button change only if the current weapon is also unlocked;
			// otherwise they stay as they were.
			if (cw.isWeaponUnlocked()) {
				lockedPanel.SetActive(false);
				playBtn.SetActive(true);
			}

			characterBuy.SetActive(false);

			if (lobbyNetworkMng != null) {
				lobbyNetworkMng.changeClicked2(button);
			} else {
				sc.changeClicked(button);
			}
		}
	}
	
	/// <summary>
	/// Puts back character 1's look, name and ability and reports 1, but leaves activeCharacter,
	/// the locked panel and the play button as they are.
	/// </summary>
	public void returnOpenCharacter() {
	
		discoParticle.SetActive(false);
		melParticle.SetActive (false);
		glowParticle.SetActive (false);
		rend.material = mat1;
		rend.sharedMesh = microMale;
		
		characterBuy.SetActive(false);
		
		charName.text = "NINBO";
		abil.text = "-";
		
		if (lobbyNetworkMng != null) {
			lobbyNetworkMng.changeClicked2(1);
		} else {
			sc.changeClicked(1);
		}
			
	}
	
	/// <summary>
	/// Characters 18 and 29 cannot be bought through purchaser; they only clear the buy panel once
	/// their stored flag is 1, and otherwise show the achievements alert.
	/// </summary>
	public void unlockCharacter () {
	
		if (activeCharacter != 18 && activeCharacter != 29) {
			purchaser.BuyCharacter(activeCharacter);
		} else if (activeCharacter == 29) {
			// GetInt without a default reads 0 for a missing key, so the alert is shown.
			if (PlayerPrefs.GetInt("char29") == 1) {
				if (cw.isWeaponUnlocked()) {
					lockedPanel.SetActive(false);
					playBtn.SetActive(true);
				}
				characterBuy.SetActive(false);
			} else {
				errorAlert.SetActive(true);
				alertDetail.text = "Unlocks with Achievements";
			}
		} else if (activeCharacter == 18) {
			if (PlayerPrefs.GetInt("char18") == 1) {
				if (cw.isWeaponUnlocked()) {
					lockedPanel.SetActive(false);
					playBtn.SetActive(true);
				}
				characterBuy.SetActive(false);
			} else {
				errorAlert.SetActive(true);
				alertDetail.text = "Unlocks with Achievements";
			}
		}
				
	}
	
	/// <summary>
	/// Stores the unlock flag, updates the panels and reports the character, then repeats
	/// changeClicked. That call takes the unlocked branch and reports the character a second time.
	/// </summary>
	public void unlockCharacterPassed(int charNumber) {
	
		string key = "char" + charNumber;
		
		PlayerPrefs.SetInt(key, 1);
		
		if (cw.isWeaponUnlocked()) {
			lockedPanel.SetActive(false);
			playBtn.SetActive(true);
		}
		characterBuy.SetActive(false);
		
		if (lobbyNetworkMng != null) {
			lobbyNetworkMng.changeClicked2(charNumber);
		} else {
			sc.changeClicked(charNumber);	
		}

		changeClicked(charNumber);
	}
	
    /// <summary>
    /// Checks activeCharacter, not a passed number, so it follows the last pick that got past the
    /// charName check.
    /// </summary>
    public bool isCharacterUnlocked() {
			
		string key = "char" + activeCharacter;
		
		if (PlayerPrefs.GetInt(key, 0) != 0 || activeCharacter == 1) {
			return true;
		} else {
			return false;
		}
    }

    /// <summary>
    /// Reports character 1 to the lobby or settings controller and leaves the shown character as it
    /// is.
    /// </summary>
    public void restoreFinished() {
    
		if (lobbyNetworkMng != null) {
			lobbyNetworkMng.changeClicked2(1);
		} else {
			sc.changeClicked(1);	
		}
    }
	
}
