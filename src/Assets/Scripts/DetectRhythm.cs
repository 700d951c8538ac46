/*
 * Turns rhythm notes into stat changes for one player. OnTriggerStay2D records the note
 * overlapping this object, Update passes it to Hit each frame, and OnTriggerExit2D clears it and
 * destroys the note. A press of the button matching the note's color raises that stat by 4 and
 * spawns an effect. A press with no matching note lowers the stat by 1. Start resets all three
 * stats to 3, which is also the floor a miss cannot go below.
 */
using UnityEngine;

public class DetectRhythm: MonoBehaviour {

	public Transform player;
	public string playerNum;
	public Transform specialEffectsSuperDuperGreatness;
	/// <summary>
	/// The note currently inside this trigger, or null once it has left.
	/// </summary>
	Collider2D note;

	// Use this for initialization
	void Start () {
		player.GetComponent<PlayerMovement> ().attack = 3;
		player.GetComponent<PlayerMovement> ().speed = 3;
		player.GetComponent<PlayerMovement> ().health = 3;
	}

	void Update()
	{
		Debug.Log ("Updating");
		if (note != null) {
			Hit (note);
		}
		// A press counts as a miss when no note overlaps or the overlapping note has another
		// color's tag. The stat drops only while above 3, so 4 becomes 3 and 3 stays 3.
		if (Input.GetButtonDown("Red"+playerNum) && (note == null || note.tag != "atk"))
		{
			if (player.GetComponent<PlayerMovement> ().attack > 3) {
				player.GetComponent<PlayerMovement> ().attack -= 1;
				Debug.Log ("Red Fail" + playerNum);
			}
		}
		if (Input.GetButtonDown("Green" + playerNum) && (note == null || note.tag != "spd")) {
			if (player.GetComponent<PlayerMovement> ().speed > 3) {
				player.GetComponent<PlayerMovement> ().speed -= 1;
				Debug.Log ("Green Fail" + playerNum);
			}
		}
		if (Input.GetButtonDown("Blue" + playerNum) && (note == null || note.tag != "def")) {
			if (player.GetComponent<PlayerMovement> ().health > 3) {
				player.GetComponent<PlayerMovement> ().health -= 1;
				Debug.Log ("Blue Fail" + playerNum);
			}
		}
	}

	void OnTriggerStay2D(Collider2D coll)
	{
		Debug.Log ("Trigger Stay");
		note = coll;
	}

	void Hit(Collider2D coll)
	{
		if (coll.gameObject.tag == "atk" && Input.GetButtonDown("Red" + playerNum)) {
			// The cap is checked before adding, so a stat can pass it. Attack 24 becomes 28, and
			// speed, capped at 15, can go from 14 to 18.
			if(player.GetComponent<PlayerMovement> ().attack < 25){
				Instantiate (specialEffectsSuperDuperGreatness, transform.position,
					Quaternion.identity);
				player.GetComponent<PlayerMovement> ().attack += 4;
				Debug.Log (coll.gameObject.tag + playerNum);
			}
		}

		if (coll.gameObject.tag == "spd" && Input.GetButtonDown("Green" + playerNum)) {
			if (player.GetComponent<PlayerMovement> ().speed < 15) {
				Instantiate (specialEffectsSuperDuperGreatness, transform.position,
					Quaternion.identity);
				player.GetComponent<PlayerMovement> ().speed += 4;
				Debug.Log (coll.gameObject.tag + playerNum);
			}
		}

		if (coll.gameObject.tag == "def" && Input.GetButtonDown("Blue" + playerNum)) {
			if(player.GetComponent<PlayerMovement> ().health < 25){
				Instantiate (specialEffectsSuperDuperGreatness, transform.position,
					Quaternion.identity);
				player.GetComponent<PlayerMovement> ().health += 4;
				Debug.Log (coll.gameObject.tag + playerNum);
			}
		}

	}

	void OnTriggerExit2D(Collider2D coll)
	{
		note = null;
		// Every note that leaves is destroyed, whether it was hit or not, and the next note must
		// enter before Hit can fire again.
		Destroy (coll.gameObject);
	}

}
