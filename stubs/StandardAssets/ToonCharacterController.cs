// Stand-in for the character art package's controller (ToonCharacterController): the hit blink and
// the death's head-off, on the character's renderers and its head.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToonCharacterController : MonoBehaviour
{
	public Transform head;
	Vector3 headVelocity;

	// Tints every renderer for each blink, then gives it back its colour.
	public void Blink(int times, float interval, float r, float g, float b)
	{
		StartCoroutine(blink(times, interval, new Color(r, g, b)));
	}

	IEnumerator blink(int times, float interval, Color tint)
	{
		for (int i = 0; i < times; i++)
		{
			Dictionary<Material, Color> original = new Dictionary<Material, Color>();
			foreach (Renderer rend in GetComponentsInChildren<Renderer>())
				if (rend.material != null && !original.ContainsKey(rend.material))
				{
					original[rend.material] = rend.material.color;
					rend.material.color = tint;
				}
			yield return new WaitForSeconds(interval);
			foreach (KeyValuePair<Material, Color> p in original) p.Key.color = p.Value;
			yield return new WaitForSeconds(interval);
		}
	}

	// After the delay the head leaves the body, pushed by the force.
	public void Decapitate(bool on, float delay, Vector3 force)
	{
		if (on) StartCoroutine(decapitate(delay, force));
	}

	IEnumerator decapitate(float delay, Vector3 force)
	{
		yield return new WaitForSeconds(delay);
		head.SetParent(null);
		headVelocity = force;
	}

	void Update()
	{
		if (head != null && head.parent == null)
		{
			head.position += headVelocity * Time.deltaTime;
			headVelocity += Vector3.down * 9.81f * Time.deltaTime;
		}
	}
}
