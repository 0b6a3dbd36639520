/*
 * A projectile that sets its Rigidbody2D velocity once in Start and resolves hits according to its
 * owner. Player bullets damage the NPCBehaviour above a hitbox collider and count the attack.
 * Other bullets damage the CharacterMovement on the object named Player. Each bullet destroys
 * itself on hitting its target or any collider outside its pass-through list.
 */
using UnityEngine;

public class BulletBehaviour : MonoBehaviour
{
    public Rigidbody2D rgd;
    public int damage;
    public float speed;
    public float cooldown;
    private CharacterMovement CM;
    public enum bulletOwner {Player, NPC_Human, NPC_Monster}
    public bulletOwner ammunitionType;


    void Start()
    {
        if (ammunitionType == bulletOwner.Player)
        {
            // Player bullets take shot_damage from the object named "Player" at spawn; bullets of
            // every other owner deal 3.
            CM = GameObject.Find("Player").GetComponent<CharacterMovement>();
            damage = CM.shot_damage;
        }
        else
        {
            damage = 3;
        }
        Move(speed);
    }

    void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (ammunitionType == bulletOwner.Player)
        {
            if (other.tag == "hitbox")
            {
                Debug.Log("I'm a player bullet and i hit a hitbox");
                // Counted even when life is already 0; NPCBehaviour starts firing back once the
                // count reaches 3 while it is interacting.
                other.GetComponentInParent<NPCBehaviour>().hasBeenAttacked++;
                // For example, life 30 and damage 5 reach 0 after six hits, which destroys the
                // NPC.
                if (other.GetComponentInParent<NPCBehaviour>().npcLife > 0)
                {
                    other.GetComponentInParent<NPCBehaviour>().npcLife -= damage;
                    if (other.GetComponentInParent<NPCBehaviour>().npcLife <= 0)
                    {
                        other.gameObject.GetComponentInParent<NPCBehaviour>().Destroy_Self();
                    }
                }
                Destroy(gameObject);
            }
            else if (other.name != "Player" && other.tag != "npc" && other.tag != "Dialog_Collider")
            {
                Destroy(gameObject);
            }
        }
        else
        {
            if (other.name == "Player")
            {
                if (other.GetComponent<CharacterMovement>().life > 0)
                {
                    other.GetComponent<CharacterMovement>().life -= damage;
                    if (other.GetComponent<CharacterMovement>().life <= 0)
                    {
                        other.gameObject.GetComponent<CharacterMovement>().Destroy_Self();
                    }
                }
                Destroy(gameObject);
            }
            else if (other.tag != "hitbox" && other.tag != "npc" && other.tag != "Dialog_Collider")
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// This is how the bullet moves
    /// </summary>
    /// <param name="sd">speed</param>
    void Move(float sd)
    {
        Rigidbody2D rb = this.gameObject.GetComponent("Rigidbody2D") as Rigidbody2D;
        // Uses transform.up, so the spawner's rotation sets the direction.
        rb.velocity = transform.up * sd;
    }
}
