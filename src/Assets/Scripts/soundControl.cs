/*
 * Moves the game from the rhythm phase to battle once the AudioSource stops or Fire1 is pressed.
 * It destroys the rhythm objects and spawns copies of both player templates at their spawn points,
 * sized from their stats. It points the copies at each other, moves the stat panels aside, and
 * removes itself and the canvas. Then it plays battleClip.
 */
using UnityEngine;

public class soundControl : MonoBehaviour {

	public Transform beatGame;
	public Transform p1;
	public Transform p2;
	public Transform spwp1;
	public Transform spwp2;

	public Transform manage1;
	public Transform manage2;
	public GameObject buttons;

	public Transform playerStats1;
	public Transform playerStats2;
	public Transform canvas;

	public AudioClip battleClip;
	
	void Update() {
		
		if (!GetComponent<AudioSource>().isPlaying || Input.GetButtonDown("Fire1")) {
		beatGame.gameObject.AddComponent<Rigidbody>();
			
		Destroy(manage1.gameObject);
		Destroy (manage2.gameObject);
		Destroy (buttons.gameObject);

		GameObject character1 = (GameObject)Instantiate (p1.gameObject, spwp1.position, Quaternion.identity);
		PlayerMovement p1object = character1.GetComponent<PlayerMovement> ();
		p1object.gamebegin = true;
		// Health is an int and speed is a float, so health 25 with speed 15 adds 2 and then
		// subtracts 1.5 on each axis. Net growth is 0.5.
		character1.transform.localScale += new Vector3 (p1object.health/10, p1object.health/10, 0);
		character1.transform.localScale -= new Vector3 (p1object.speed/10, p1object.speed/10, 0);

		GameObject character2 = (GameObject)Instantiate (p2.gameObject, spwp2.position, Quaternion.identity);
			
		PlayerMovement p2object = character2.GetComponent<PlayerMovement> ();
		p2object.gamebegin = true;
		character2.transform.localScale += new Vector3 (p2object.health/10, p2object.health/10, 0);
		character2.transform.localScale -= new Vector3 (p2object.speed/10, p2object.speed/10, 0);	

		// Each copy must target the other, because PlayerMovement reads target every frame to aim.
		character1.GetComponent<PlayerMovement> ().target = character2.transform;
		character2.GetComponent<PlayerMovement> ().target = character1.transform;

		playerStats1.position -= new Vector3 (100, 0, 0);
		playerStats2.position += new Vector3 (100, 0, 0);


			
			
			
			// Destroy only takes effect at the end of the frame, so the lines below still run, but
			// the switch happens once.
			Destroy (this);
			Destroy(canvas.gameObject);


			GetComponent<AudioSource>().clip = battleClip;
			GetComponent<AudioSource>().Play ();

		}

	}
}
