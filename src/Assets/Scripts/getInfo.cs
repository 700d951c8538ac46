/*
 * Each frame, copies the health, speed and attack of the PlayerMovement on p1 and on p2 into the
 * matching UI Text fields. The fields ending in 2 show p2.
 */
using UnityEngine;
using UnityEngine.UI;

public class getInfo : MonoBehaviour {

    public Transform p1;
    public Transform p2;

    public Text health;
	public Text health2;

    public Text speed;
	public Text speed2;

    public Text atk;
	public Text atk2;
    
    // Update is called once per frame
    void Update () {
        health.text = p1.GetComponent<PlayerMovement>().health.ToString();
        speed.text = p1.GetComponent<PlayerMovement>().speed.ToString();
        atk.text = p1.GetComponent<PlayerMovement>().attack.ToString();
		health2.text = p2.GetComponent<PlayerMovement>().health.ToString();
		speed2.text = p2.GetComponent<PlayerMovement>().speed.ToString();
		atk2.text = p2.GetComponent<PlayerMovement>().attack.ToString();
    }
}
