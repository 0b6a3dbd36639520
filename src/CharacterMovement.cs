using UnityEngine;

public class CharacterMovement : MonoBehaviour
{   
    public Interactable focus; //Target object for interaction

    public float maxspeed = 10f;

    private Rigidbody2D rg;

    private bool grounded = false;
    private float groundRadius = 0.2f;

    public Transform groundCheck;
    public LayerMask whatIsGroud;

    public float jumpForce = 200f;
    private bool doubleJump = false;
    private bool lookingRight = false;

    private bool isInteracting;
    private string npcNameOnInteraction;

    /// <summary>
    /// This is the player's status manager
    /// </summary>
    public int life;

    /// <summary>
    /// Shooting settings
    /// </summary>
    public GameObject shot;
    public int num_guns;
    public int shot_damage;
    public Transform shotSpawner;
    public float fireRate;
    public float nextFire;


    //Called even before start
    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    //Initiates the players life with 30hp and finds rigidbody2D
    void Start()
    {
        life = 30;
        shot_damage = 5;

        rg = gameObject.GetComponent<Rigidbody2D>();
        lookingRight = false;

        InputSystem.InputConfiguration.LoadConfiguration();
    }

    /// <summary>
    /// Receives player input
    /// </summary>
    void FixedUpdate()
    {
        if (Game.isPaused)
        {
            return;
        }

        //checks if there is anything in groundCheck.position in radius of 0.2f (grounded -> bool) then makes it true. If not, grounded is false
        grounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGroud);
        if (grounded)
        {
            doubleJump = false;
        }

        //limits player movement when not grounded
        if (!grounded) return;

        //gets player's axis
        float movement = Input.GetAxis("Horizontal");

        //sets player's velocity on the x axis with maxspeed allowed
        rg.velocity = new Vector2(movement * maxspeed, rg.velocity.y);

        //gets player input and sends to flip
        Flip(movement);

    }

    /// <summary>
    /// Update is called once per frame
    /// Manages what happens when key is pressed on the player POV
    /// </summary>
    void Update()
    {
        if (Game.isPaused)
        {
            return;
        }
        //if button is pressed and player is grounded, sets a force and activates doublejump
        if (grounded || !doubleJump)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                rg.AddForce(new Vector2(0, jumpForce));

                if(!doubleJump && !grounded)
                {
                    doubleJump = true;
                }
            }
        }

        //fires at most once per fireRate while the shoot key is held
        if (Input.GetKey(InputSystem.InputConfiguration.GetKeyCode(InputSystem.InputAction.Shoot)) && Time.time > nextFire)
        {
            nextFire = Time.time + fireRate;
            FireShot();
        }
    }

    /// <summary>
    /// This is what happens when the player encounters a trigger thing
    /// </summary>
    /// <param name="col">col is a collider, a object that the player encounters</param>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "interactable")
        {
            Interactable interactable = col.gameObject.GetComponent<Interactable>();
            if (interactable != null)
            {
                SetFocus(interactable);
            }
        }
        else if (col.tag == "npc")
        {
            isInteracting = true;
            NPCBehaviour npc = col.gameObject.GetComponent<NPCBehaviour>();
            npcNameOnInteraction = npc.npcName;
            npc.isInteracting = true;
        }
    }

    /// <summary>
    /// Same as above but when it stops encountering something
    /// </summary>
    /// <param name="col">col is a collider, a object that the player encounters</param>
    void OnTriggerExit2D(Collider2D col)
    {
        if(col.tag == "interactable")
        {
            Interactable interactable = col.gameObject.GetComponent<Interactable>();
            if (interactable != null)
            {
                RemoveFocus();
            }
            
        }
        else if(col.tag == "npc")
        {
            isInteracting = false;
            npcNameOnInteraction = string.Empty;
            col.gameObject.GetComponent<NPCBehaviour>().isInteracting = false;
        }
    }

    void SetFocus(Interactable newFocus)
    {
        if (newFocus != focus)
        {
            if(focus != null)
            {
                focus.OnDefocused();
            }
            focus = newFocus;
        }
        newFocus.OnFocused(transform);

    }

    void RemoveFocus()
    {
        if (focus != null)
        {
            focus.OnDefocused();
        }
        focus = null;
    }
    /// <summary>
    /// This is how the players shooting is done
    /// </summary>
    private void FireShot()
    {
        Debug.Log("Fire");
        Instantiate(shot, shotSpawner.position, shotSpawner.rotation);
    }

    /// <summary>
    /// This managers the mirrorring the player depending on the horizontal direction
    /// </summary>
    void Flip(float horizontal_dir)
    {
        if((horizontal_dir > 0 && !lookingRight) || (horizontal_dir < 0 && lookingRight))
        {
            lookingRight = !lookingRight;
            Vector3 temp = transform.localScale;
            temp.x *= -1;
            transform.localScale = temp;
        }
        
    }

    /// <summary>
    /// If player has no more ps, destroys gameobject
    /// </summary>
    public void Destroy_Self()
    {
        Destroy(this.gameObject);
        Debug.Log("Game Over");
    }

    

}
