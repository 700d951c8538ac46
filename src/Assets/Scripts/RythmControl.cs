/*
 * Every SpawnInterval seconds, spawns one random note into one of three lanes at x-1, x or x+1, at
 * a fixed height, and parents it under Buttons. Lane n uses ObjectsToSpawn[n-1], so the array
 * needs at least three prefabs.
 */
using UnityEngine;

public class RythmControl : MonoBehaviour {

	public GameObject[] ObjectsToSpawn;
	public float SpawnInterval = 3.0f;
	public int MaxObjectsSpawned = 3;
	public int MinObjectsSpawned = 1;
	private float _NextSpawn;
	public GameObject Buttons;
	public float speed = 20;
	public int height = 30;

	// Use this for initialization
	void Start () {
		_NextSpawn = Time.time + SpawnInterval;
	}

	// Update is called once per frame
	void Update () {
		if (Time.time >= _NextSpawn) {
			// Integer Random.Range excludes the upper bound, so this yields 1, 2 or 3.
			int selectObject = Random.Range (1, 4);
			switch (selectObject) {
			case 1:
				SpawnFallingEntity (transform.position.x-1, height, 0);
				break;
			case 2:
				SpawnFallingEntity (transform.position.x, height, 1);
				break;
			case 3:
				SpawnFallingEntity (transform.position.x+1, height, 2);
				break;
			}
			// The next spawn is timed from now, so a late frame pushes later spawns back rather
			// than catching up.
			_NextSpawn = Time.time + SpawnInterval;
		}
	}

	void SpawnFallingEntity(float locationX, float locationY, int spawnIndex)
	{
		GameObject FallingTemp = (GameObject)Instantiate (ObjectsToSpawn[spawnIndex], new Vector3 (locationX, locationY, transform.position.z), Quaternion.identity);
		FallingTemp.transform.SetParent (Buttons.transform);
	}
}
