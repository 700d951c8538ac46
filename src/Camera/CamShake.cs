/*
 * Shakes the camera while shakeTime is above zero, offsetting it from originalPos by a random
 * point within shakeIntensity. shakeTime drops by decreaseFactor per second, so 0.05 with factor
 * 0.1 lasts 0.5 seconds. The camera then snaps back.
 */
using UnityEngine;

public class CamShake : MonoBehaviour {
	public Transform camTransform;
	public float shakeTime;
	public float shakeIntensity;
	public float decreaseFactor;

	Vector2 originalPos;

	void Start()
	{  
		if (camTransform == null) {
			camTransform = GameObject.FindWithTag ("MainCamera").transform;
			originalPos = new Vector2 (camTransform.position.x, camTransform.position.y);
		}
	}

	void Update()
	{
		if (shakeTime > 0) {
			camTransform.localPosition = originalPos + Random.insideUnitCircle * shakeIntensity;
			shakeTime -= Time.deltaTime * decreaseFactor;
		} else {
			shakeTime = 0.0f;
			camTransform.localPosition = originalPos;
		}
	}



}
