/*
 * Controls one player in battle, reading axes and buttons named with the playerNo suffix. Each
 * frame it aims at target, moves by input times speed, and can fire weaponOfChoice toward target.
 * The shot carries the current attack in its WeaponControl. Once health drops below zero after
 * gamebegin is set, the player loses its collider and animator and this component removes itself.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public string playerNo;
    public int health = 100;
    public int attack = 100;
    public float speed = 10;
    public GameObject weaponOfChoice;
    public Transform target;
    private Vector3 vToTarget;
    /// <summary>
    /// This counter starts at 1000000 and drops by one each frame. Firing is allowed while it is
    /// above zero.
    /// </summary>
    private int wepCoolDown = 1000000;
    private bool isDead;
    public bool gamebegin;
    void Start()
    {
        gamebegin = true;
    }

    void Update()
    {
        // This vector points from target to this player. Vector3.Angle only returns 0 to 180, so
        // the y < 0 branch extends the range to 0 to 360. For a player straight below its target
        // the vector is (0,-1), the angle is 90, and it becomes 270.
        vToTarget = transform.position - target.position;
        float angle = Vector3.Angle(Vector3.right, vToTarget);
        if (vToTarget.y < 0)
        {
            angle = 360 - angle;
        }

        float xMovement = Input.GetAxis("Horizontal" + playerNo);
        float yMovement = Input.GetAxis("Vertical" + playerNo);

        // Any positive Jump input doubles this frame's movement.
        if (Input.GetAxis("Jump" + playerNo) > 0)
        {
            xMovement *= 2;
            yMovement *= 2;
        }

        if (Input.GetButtonDown("Fire" + playerNo) && wepCoolDown > 0)
        {
            GameObject projectile = (GameObject)Instantiate(weaponOfChoice, transform.position,
                Quaternion.Euler(0, 0, angle - 180));
            // Integer division means attack 25 grows the shot by 2 in x and y, while attack under
            // 10 adds nothing.
            projectile.transform.localScale += new Vector3(attack / 10, attack / 10, 0);
            // WeaponControl relies on this parent: it compares names to skip the shooter and finds
            // CamShake through GetComponentInParent.
            projectile.transform.SetParent(transform);
            projectile.GetComponent<WeaponControl>().attack = attack;
        }

        transform.position += new Vector3(xMovement * speed * Time.deltaTime, yMovement * speed * Time.deltaTime, 0);


        // Death needs health strictly below zero, so a player at 0 health still acts.
        if (health < 0 && gamebegin == true)
        {
            isDead = true;
            DestroyObject(transform.GetComponent<BoxCollider2D>());
            attack = 0;
            health = 0;
            transform.rotation = new Quaternion(90, 0, 0, 0);
            Destroy(transform.GetComponent<Animator>());
            DestroyObject(this);
        }

        if (wepCoolDown > 0)
        {
            wepCoolDown--;
        }
    }
}
