/*
 * Circles this object around the target's starting position, turning about the downward axis at 20
 * degrees per second.
 */
using UnityEngine;

public class CameraOrbit : MonoBehaviour {

	public GameObject target;
	private Vector3 point;
	private float speedMod = 1;

	void Start(){
		point = target.transform.position;
		transform.LookAt(point);
	}

	// Update is called once per frame
	void Update ()
	{
		transform.RotateAround(point,new Vector3(0.0f, -1.0f, 0.0f), 20 * Time.deltaTime * 1 * speedMod);
	}
}
