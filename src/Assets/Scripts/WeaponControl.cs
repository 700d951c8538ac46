/*
 * A projectile that removes itself 0.25 seconds after Start. When it collides with another player
 * it subtracts its attack from that player's health and sets the shake values on the CamShake
 * found in its parent chain.
 */
using UnityEngine;
using System.Collections;

public class WeaponControl : MonoBehaviour {
	float deathDelay = 0.25f;
	public int attack;

	// Use this for initialization
	void Start () {
		StartCoroutine (LifeSpan ());
	}

	void OnCollisionEnter2D(Collision2D col)
		{
		// The name check skips the parent, which PlayerMovement sets to the player that fired.
		if (col.transform.tag == "Player"&& col.transform.name != transform.parent.name) 
		{
				col.transform.GetComponent<PlayerMovement> ().health -= attack; 
			GetComponentInParent<CamShake>().shakeTime = 0.05f;
			GetComponentInParent<CamShake>().shakeIntensity = 0.3f;
			GetComponentInParent<CamShake>().decreaseFactor = 0.1f;

		}
	}

	IEnumerator LifeSpan() {
		yield return new WaitForSeconds (deathDelay);
		Destroy (gameObject);
	}



			

}
