/*
 * Keeps an AudioMixer, the sliders, a quality dropdown and a touch pad in step with values saved
 * in PlayerPrefs: Start loads them, and each handler applies one change and saves it at once. It
 * also switches the scene between the settings view and a character-selection view. Opening and
 * closing that view must come in pairs, since both flip Time.timeScale. On close, the chosen
 * character and weapon numbers are saved and sent to every Player-tagged object and to the network
 * manager.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class SettingsController : MonoBehaviour {

	//audio settingsi yapan part için gereken şeyler
	public AudioMixer masterMixer;
	public Slider sBg;
	public Slider sSfx;

	public Dropdown d;

	//settings canvası için gerekli shit
	public GameObject leftPanel;
	public GameObject leftPanel2;
	private GameObject activePanel;
	public Canvas touchCanvas;

	public GameObject characterSelectionCanvas;
	public GameObject settingsCanvas;
	public Canvas mainCanvas;

	public Camera CharacterCamera;
	public GameObject character;
	public GameObject characterSpace;

	public NetworkManager nm;

	public Slider sensivitySlider;
	public TouchPad tp;

	public Purchaser purchaser;

	public ChangeCharacter changeCharacter;
	public ChangeWeapon changeWeapon;

	public GameObject errorAlert;
	public InputField alertDetail;

	private int characterNumber = 1;
	private int weapon = 1;

	// Use this for initialization
	void Awake () {
		activePanel = leftPanel;

		// Awake runs before Start, so the panel is chosen first; screens narrower than 1.6:1 (4:3
		// is about 1.33) move the camera and use the second panel, and activePanel records which
		// one later calls show and hide.
		if(CharacterCamera.aspect < 1.6){
			CharacterCamera.transform.localPosition = new Vector3(-1.61f, 1.898f, 4.65f);
			
			leftPanel.SetActive(false);
			leftPanel2.SetActive(true);
			
			activePanel = leftPanel2;
		}
	}


	void Start () {

		//ses ayarlarını load edip oyundaki minixer'ları ona göre setliyor.
		masterMixer.SetFloat("SFXVol",PlayerPrefs.GetFloat("SFXVol",-10.0f));
		masterMixer.SetFloat("BgVol",PlayerPrefs.GetFloat("BgVol",-15.0f));
		sSfx.value = PlayerPrefs.GetFloat("SFXVol",-10.0f);
		sBg.value = PlayerPrefs.GetFloat("BgVol",-15.0f);


		sensivitySlider.value = PlayerPrefs.GetFloat("Sensivity",1.3f);
		// Quality is stored as the level, which is twice the dropdown index, so a saved 4 selects
		// index 2; integer division maps odd levels down, so 3 gives 1.
		d.value =  PlayerPrefs.GetInt("Quality",4)/2;

		if(purchaser == null){
			purchaser = GameObject.FindGameObjectWithTag("purchaser").GetComponent<Purchaser>();
		}
	}

	public void setSfxLvl(float sfxLvl){
		masterMixer.SetFloat("SFXVol",sfxLvl);
		PlayerPrefs.SetFloat("SFXVol",sfxLvl);
	}

	public void setBgLvl(float bgLvl){
		masterMixer.SetFloat("BgVol",bgLvl);
		PlayerPrefs.SetFloat("BgVol",bgLvl);
	}

	public void setSensivity(float s){
		tp.sensivityChanged(s);
		PlayerPrefs.SetFloat("Sensivity",s);
	}

	public void dropdownChanged(int val){
		// The handler ignores val and reads d.value, doubling it back into a level: index 2 sets
		// level 4. The true argument also applies the costly changes.
		QualitySettings.SetQualityLevel(d.value*2,true);
		PlayerPrefs.SetInt("Quality",d.value*2);
	}

	// sadece acil oyun için olan karakter menüsü

	public void changeClicked(int button){
		// Only recorded here; nothing is applied until closeCharacterSelection sends it.
		characterNumber = button;
	}
	public void weaponChangeClicked(int button){
		weapon = button;
	}

	public void openCharacterSelection(){
		characterSelectionCanvas.SetActive(true);
		activePanel.SetActive(true);
		
		character.SetActive(true);
		characterSpace.SetActive(true);
		
		touchCanvas.enabled = false;
		
		settingsCanvas.SetActive(false);
		mainCanvas.enabled = false;
		
		
		purchaser.getReferences(changeCharacter,changeWeapon,errorAlert,alertDetail);
		
		// Flips between 0 and 1 instead of setting a value, so a lone close or a second open
		// undoes the pause; any other scale such as 0.5 becomes 0.
		Time.timeScale = Time.timeScale == 0 ? 1 : 0;
	}
	
	public void closeCharacterSelection(){
		characterSelectionCanvas.SetActive(false);
		
		activePanel.SetActive(false);
		
		character.SetActive(false);
		characterSpace.SetActive(false);
		
		touchCanvas.enabled = true;
		
		settingsCanvas.SetActive(true);
		mainCanvas.enabled = true;
		
		Time.timeScale = Time.timeScale == 0 ? 1 : 0;
		
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		// Index 0 holds the character and index 1 the weapon; the same array goes to every
		// receiver through SendMessage.
		int[] sC = new int[2] {characterNumber,weapon};

		PlayerPrefs.SetInt("last_character",characterNumber);
		PlayerPrefs.SetInt("last_weapon",weapon);
		
		foreach(GameObject g in players){
			g.SendMessage("changeCharacter",sC);
		}
		nm.SendMessage("characterChanged",sC);
	}


}
