/*
 * Subtracts damage from the barrel's hit points. At zero or below, it sends a distance-scaled
 * GetShot RPC to each non-local Player collider within ten units, then sends a booom RPC through
 * nm with its name. fullHealth resets the hit points to 60.
 */
using UnityEngine;

public class Barrel : MonoBehaviour
{
    private int health = 60;
    public GameObject nm;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
    void Update()
    {

	}
    public void GetShotBarrel(float damage, string enemyName)
    {
        // Fractional damage is truncated, so 9.9 removes only 9.
        health -= (int)damage;
        if(health<=0)
        {
            Debug.Log("GetShotBarrel");
            float radius = 10.0f;
            Collider[] hitColliders = Physics.OverlapSphere(this.gameObject.transform.position, radius);

            foreach (Collider hit in hitColliders)
            {
                if (hit.tag == "Player" && !hit.transform.GetComponent<PhotonView>().isMine)
                {
                    float distance = (this.gameObject.transform.position  - hit.transform.position).magnitude;
                    // Damage falls linearly with distance: at 5 of 10 units the multiplier is 0.5,
                    // giving 60 of the 120 maximum.
                    float multiplier = Mathf.Clamp01(1.0f - (distance / radius));
                    Debug.Log("çarptım " + Mathf.Abs(120.0f * multiplier));
                    hit.transform.GetComponent<PhotonView>().RPC("GetShot", PhotonTargets.All, Mathf.Abs(120.0f * multiplier), enemyName);
                }
            }
            nm.GetComponent<PhotonView>().RPC("booom", PhotonTargets.All,name);
        }
    }
    public void fullHealth()
    {
        health = 60;
    }
}
