using UnityEngine;

public class RotateAround : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	// Spins about the Y axis at 20 degrees per second, whatever the frame rate.
	gameObject.transform.Rotate(0, Time.deltaTime * 20, 0);
	}

}
