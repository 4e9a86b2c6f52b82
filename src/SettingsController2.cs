/*
 * Loads saved volumes, sensitivity and quality into the mixer and controls in the same way as
 * SettingsController, but with a default sensitivity of 1.0, and saves each change as soon as it
 * is made. Sensitivity is only stored here and reaches no input component. Since every value is
 * already saved, leaving only hides the canvas.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SettingsController2 : MonoBehaviour {

	//audio settingsi yapan part için gereken şeyler
	public AudioMixer masterMixer;
	public Slider sBg;
	public Slider sSfx;
	public Dropdown d;

	public GameObject settingsCanvas;

	public Slider sensivitySlider;
	public GameObject nicknamePanel;









	void Start () {

		//ses ayarlarını load edip oyundaki minixer'ları ona göre setliyor.
		masterMixer.SetFloat("SFXVol",PlayerPrefs.GetFloat("SFXVol",-10.0f));
		masterMixer.SetFloat("BgVol",PlayerPrefs.GetFloat("BgVol",-15.0f));
		sSfx.value = PlayerPrefs.GetFloat("SFXVol",-10.0f);
		sBg.value = PlayerPrefs.GetFloat("BgVol",-15.0f);
		
		
		sensivitySlider.value = PlayerPrefs.GetFloat("Sensivity",1.0f);
		// The dropdown index is half the stored level, so a saved 4 selects index 2.
		d.value =  PlayerPrefs.GetInt("Quality",4)/2;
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
		PlayerPrefs.SetFloat("Sensivity",s);
	}
	
	public void dropdownChanged(int val){
		// Uses d.value, not val, doubled back into a quality level.
		QualitySettings.SetQualityLevel(d.value*2,true);
		PlayerPrefs.SetInt("Quality",d.value*2);
	}

	public void saveAndExit(){
		settingsCanvas.SetActive(false);
	}

	public void changeNickName(){
		// The nickname panel is shown in place of the settings canvas.
		nicknamePanel.SetActive(true);
		settingsCanvas.SetActive(false);
	}

}
