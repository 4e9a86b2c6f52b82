/*
 * Draws a two-point laser line from the muzzle while the right mouse button is held, aimed through
 * the screen centre. It ends at the first hit within 100 units.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class LaserSight : MonoBehaviour {
	private Vector2 mouse;
	private RaycastHit hit;
	private LineRenderer line;
	public GameObject muzzle;
	private float range = 100f;

	// Use this for initialization
	void Start () {
		line = GetComponent<LineRenderer>();
		line.SetVertexCount(2);
		line.SetWidth(0.03f,0.03f);
	}

	void Update () {
		Vector3 middleOfScreen = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Ray point = Camera.main.ScreenPointToRay(middleOfScreen);
		if(Physics.Raycast(point, out hit, range)){
			if(Input.GetMouseButton(1)){
			line.enabled = true;
			line.SetPosition(0,muzzle.transform.position);
			line.SetPosition(1,hit.point);
			}else{
				line.enabled = false;
			}
		}else if (Input.GetMouseButton (1)) {
			line.enabled = true;
			line.SetPosition (0, muzzle.transform.position);
			// When nothing is hit, the line ends at full range along the ray.
			line.SetPosition (1, point.origin + point.direction * range);
		} else {
			line.enabled = false;
		}
	}
}
