/*
 * When this object is clicked, it reloads the first loaded scene and replaces all loaded scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class LevelReset : MonoBehaviour, IPointerClickHandler {
	public void OnPointerClick(PointerEventData data){
		SceneManager.LoadScene(SceneManager.GetSceneAt(0).path, LoadSceneMode.Single);
	}
	// Update is called once per frame
	void Update () {
	}
}
