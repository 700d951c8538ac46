/*
 * Moves this object down by fallSpd world units per second.
 */
using UnityEngine;

public class FireDown : MonoBehaviour {

	public float fallSpd = 5.0f;

	void Update () {
		transform.position -= new Vector3 (0, fallSpd * Time.deltaTime, 0); 
	}
}
