/*
 * Maps colored button presses to stat changes for one player, using the note held in the note
 * field. OnTriggerStay2D stores the overlapping collider, Update hands it to Hit, and
 * OnTriggerExit2D clears it and destroys the note. A matching press adds 6 to attack or speed, or
 * 2 to health, and spawns an effect. A press with no matching note takes 1 from that stat, never
 * below the starting value of 3 set in Start. Button names are the color followed by playerNum.
 */
using UnityEngine;

public class DetectRhythm_Zenrodor : MonoBehaviour
{

    public Transform player;
    public string playerNum;
    public Transform specialEffectsSuperDuperGreatness;
    /// <summary>
    /// Set each frame by OnTriggerStay2D while a note overlaps, and reset to null by
    /// OnTriggerExit2D.
    /// </summary>
    Collider2D note;

    // Use this for initialization
    void Start()
    {
        player.GetComponent<PlayerMovement>().attack = 3;
        player.GetComponent<PlayerMovement>().speed = 3;
        player.GetComponent<PlayerMovement>().health = 3;
    }

    // Update is called once per frame
    void Update()
    {
        if (note != null)
        {
            Hit(note);
        }
        // A miss is a press with no note present, or with a note tagged for a different color. A
        // correct press is left to Hit.
        if (Input.GetButtonDown("Red" + playerNum) && (note == null || note.tag != "atk"))
        {
            if (player.GetComponent<PlayerMovement>().attack > 3)
            {
                player.GetComponent<PlayerMovement>().attack -= 1;
            }
        }

        if (Input.GetButtonDown("Green" + playerNum) && (note == null || note.tag != "spd"))
        {
            if (player.GetComponent<PlayerMovement>().speed > 3)
            {
                player.GetComponent<PlayerMovement>().speed -= 1;
            }

        }


        if (Input.GetButtonDown("Blue" + playerNum) && (note == null || note.tag != "def"))
        {
            if (player.GetComponent<PlayerMovement>().health > 3)
            {
                player.GetComponent<PlayerMovement>().health -= 1;
            }
        }
    }


    void OnTriggerStay2D(Collider2D coll)
    {
        note = coll;
    }

    void Hit(Collider2D coll)
    {
        if (coll.gameObject.tag == "atk" && Input.GetButtonDown("Red" + playerNum))
        {
            // The cap of 30 is tested before the gain, so 29 passes and becomes 35.
            if (player.GetComponent<PlayerMovement>().attack < 30)
            {
                Instantiate(specialEffectsSuperDuperGreatness, transform.position,
                    Quaternion.identity);
                player.GetComponent<PlayerMovement>().attack += 6;
            }
            // This logs every matching press, even when the cap blocks the gain.
            Debug.Log(coll.gameObject.tag);
        }

        if (coll.gameObject.tag == "spd" && Input.GetButtonDown("Green" + playerNum))
        {
            if (player.GetComponent<PlayerMovement>().speed < 30)
            {
                Instantiate(specialEffectsSuperDuperGreatness, transform.position,
                    Quaternion.identity);
                player.GetComponent<PlayerMovement>().speed += 6;
            }
            Debug.Log(coll.gameObject.tag);
        }

        if (coll.gameObject.tag == "def" && Input.GetButtonDown("Blue" + playerNum))
        {
            if (player.GetComponent<PlayerMovement>().health < 30)
            {
                Instantiate(specialEffectsSuperDuperGreatness, transform.position,
                    Quaternion.identity);
                // Health gains only 2 per hit under the same cap of 30, so 29 becomes 31.
                player.GetComponent<PlayerMovement>().health += 2;
            }
            Debug.Log(coll.gameObject.tag);
        }

    }

    void OnTriggerExit2D(Collider2D coll)
    {
        note = null;
        // The note is destroyed as it leaves, hit or missed, so each note can score only while it
        // overlaps.
        Destroy(coll.gameObject);
    }

}
