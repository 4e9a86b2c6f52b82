/*
 * Pushes a CharacterController by a stored impulse that fades over time.
 */
using UnityEngine;

public class ImpactReceiver : MonoBehaviour {
	
	CharacterController character;
	float mass = 1.0f;
	Vector3 impact = Vector3.zero;
	
	void Start() {
		character = GetComponent<CharacterController>();
	}
	
	void Update () {
		if (impact.magnitude > 0.2f && character != null) {
			character.Move(impact * Time.deltaTime);
		}
		// Each frame the impulse moves 5×deltaTime of the way toward zero, for example about 8% at
		// 60 frames per second.
		impact = Vector3.Lerp(impact, Vector3.zero, 5*Time.deltaTime);
	}
	
	public void AddImpact(Vector3 dir) {
		dir.Normalize();
		// Downward pushes are turned upward, so an impact never drives the character into the
		// ground.
		if (dir.y < 0) dir.y = -dir.y;
		impact += dir.normalized * 40 / mass;
	}
}
