/*
 * Destroys its GameObject half a second after Start, using a coroutine timer.
 */
using UnityEngine;
using System.Collections;

public class ParticleDeathScript : MonoBehaviour {

	float particleDeathDelay = 0.5f;

	// Use this for initialization
	void Start () {
		StartCoroutine(LifeSpan());
	}

	IEnumerator LifeSpan() {
		yield return new WaitForSeconds (particleDeathDelay);
		Destroy (gameObject);
	}

}
