using UnityEngine;
using InkSystem;

public class NPCBehaviour : MonoBehaviour
{
    /// <summary>
    /// This is the NPC behaviour manager
    /// </summary>
    public bool isInteracting;
    public int hasBeenAttacked;
    public int npcLife = 30;

    /// <summary>
    /// Get npc name 
    /// </summary>
    public string npcName;

    /// <summary>
    /// Shooting settings
    /// </summary>
    public Transform shotSpawner;
    public GameObject shot;
    public float fireRate;
    public float nextFire;

    /// <summary>
    /// Dialog settings
    /// </summary>
    private int currentQuestID;


    //Gets the name of the npc
    public virtual void Start()
    {
        npcName = this.gameObject.name;
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }
    
    void Update()
    {
        if (Game.isPaused)
        {
            return;
        }

        if (isInteracting)
        {
            NPCInteraction();
        }
    }

    /// <summary>
    /// This is where the Behaviour of the NPC happens
    /// </summary>
    private void FixedUpdate()
    {
        if (Game.isPaused)
        {
            return;
        }

        if (hasBeenAttacked >= 3 && isInteracting)
        {
            Combat();
        }
    }
    /// <summary>
    /// This is the way the NPC reacts to interaction with the player
    /// </summary>
    public virtual void NPCInteraction()
    {
        //If interacted, will initiate dialog
        if (Input.GetButtonDown("Talk"))
        {
            Talk();
        }
    }

    //Sends the name so that the dialog system can pick the .json according to the NPC name passed
    protected void Talk()
    {
        if (npcName.IsBlank())
        {
            DialogManager.instance.StartDialog(null);
            return;
        }

        DialogManager.instance.StartDialog(npcName);
    }

    /// <summary>
    /// This is how the npc reacts to the player attacking an NPC
    /// </summary>
    private void Combat()
    {
        if (Time.time > nextFire)
        {
            Debug.Log("Fire is active");
            nextFire = Time.time + fireRate;
            FireShot();
        }
    }

    public void Destroy_Self()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// This is how the npc does his attack
    /// </summary>
    private void FireShot()
    {
        Debug.Log("Fire");
        Instantiate(shot, shotSpawner.position, shotSpawner.rotation);
    }
}
