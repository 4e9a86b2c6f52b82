using UnityEngine;

public class ParticleDestroyOnCollision : MonoBehaviour {

// Use this for initialization
void Start () {

}

/// <summary>
/// This object is destroyed on the first particle collision that reaches it.
/// </summary>
void OnParticleCollision(GameObject other) {
    Destroy(gameObject);
}
}
