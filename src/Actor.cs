/*
 * Moves a 2D character through its Rigidbody2D. The command methods only set intent fields, and
 * FixedUpdate turns those fields into velocity and action changes. While the game is not paused
 * and no dialog is open, Update casts a ray forward to find an NPC name and then, for Player
 * actors, polls the InputReceiver, whose commands call back into these methods. Ground contact
 * comes from trigger events on floor-tagged colliders. Interact opens a dialog and freezes Update
 * until Game.OnGamePlayed calls StopInteracting.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class represents everything that can move in the game map
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class Actor : MonoBehaviour
{
    /// <summary>
    /// Height above the transform origin where the NPC-detection ray starts.
    /// </summary>
    public const float interactionHeight = 0.8f;

    /// <summary>
    /// Length of that ray; an NPC farther than this in the facing direction is not found.
    /// </summary>
    public const float interactionRange = 1.2f;

    public ActorType type;

    /// <summary>
    /// Assigned only for Player actors in Start; when it is null, Update skips input polling.
    /// </summary>
    InputSystem.InputReceiver inputReceiver;

    Rigidbody2D body;

    public float walkVelocity;

    CharacterAction currentAction;

    /// <summary>
    /// Facing sign, +1 right or -1 left; it keeps the last value after stopping, so the ray still
    /// points the way last moved.
    /// </summary>
    int horizontalOrientation;
    Direction verticalOrientation;
    /// <summary>
    /// Movement intent of -1, 0 or 1, multiplied by walkVelocity in FixedUpdate.
    /// </summary>
    int horizontalValue;
    int verticalValue;

    public float jumpVelocity;

    public bool grounded;

    /// <summary>
    /// Set by Jump and consumed by the next FixedUpdate.
    /// </summary>
    bool jump;
    float jumpValue;

    /// <summary>
    /// True while a dialog is open; Update returns early until StopInteracting clears it.
    /// </summary>
    bool interacting;

    string npcInteractingName;

    List<InputSystem.InputAction> moveActionHistory = new List<InputSystem.InputAction>();
    List<InputSystem.InputAction> actionsToExecute = new List<InputSystem.InputAction>();

    public delegate void ActionHandler(CharacterAction action);

    /// <summary>
    /// Raised by SetCharacterAction with the new action before currentAction is updated.
    /// </summary>
    public event ActionHandler OnActionChanged;

    // Start is called before the first frame update
    void Start()
    {
        // Loads the key map only on the first call, so later actors reuse it.
        InputSystem.InputConfiguration.LoadConfiguration();

        if(type == ActorType.Player)
        {

            // Reuses a receiver already on the object, or adds one.
            inputReceiver = GetComponent<InputSystem.InputReceiver>();
            if(!inputReceiver)
            {
                inputReceiver = gameObject.AddComponent<InputSystem.InputReceiver>();
            }
        }

        body = GetComponent<Rigidbody2D>();

        horizontalOrientation = 1;
        verticalOrientation = Direction.None;

        // Subscribers are notified only if Idle differs from the field's initial value.
        SetCharacterAction(CharacterAction.Idle);

    }

    /// <summary>
    /// Get characters current horizontal orientation
    /// </summary>
    public int HorizontalOrientation
    {
        get { return horizontalOrientation; }
    }

    //Get character current action
    public CharacterAction CurrentAction
    {
        get { return currentAction; }
    }

    // Update is called once per frame
    void Update()
    {
        // No scan or input polling happens here, but FixedUpdate keeps applying the last
        // horizontalValue.
        if (Game.isPaused || interacting )
        {
            Debug.Log("Actor Paused");
            return;
        }

        Vector2 start = new Vector2(transform.position.x, transform.position.y + Actor.interactionHeight);

        

        Debug.DrawRay(start, Vector2.right * horizontalOrientation, Color.green);

        RaycastHit2D[] hits = Physics2D.RaycastAll(start, Vector2.right * horizontalOrientation, Actor.interactionRange);

        // Cleared every frame, so the name holds only while an NPC stays in the ray; this also
        // replaces any name set by OnTriggerEnter2D.
        npcInteractingName = string.Empty;

        if(hits.Length > 0)
        {
            foreach(RaycastHit2D hit in hits)
            {
                if(hit.collider.tag == "npc")
                {
                    // The first npc-tagged hit wins, and it must carry an NPCBehaviour.
                    npcInteractingName = hit.collider.GetComponent<NPCBehaviour>().npcName;
                    break;
                }
            }
        }

        if(inputReceiver != null)
        {
            // Runs after the scan so that Interact sees this frame's NPC name.
            inputReceiver.HandleInput();
        }

    }

    private void FixedUpdate()
    {
        Vector2 velocity = body.velocity;
        // For example, horizontalValue -1 with walkVelocity 5 gives x = -5; vertical speed keeps
        // gravity's value unless a branch below replaces it.
        velocity.x = horizontalValue * walkVelocity;

        if(jump)
        {
            velocity.y = jumpVelocity;
            jump = false;

            // Cleared at once so the grounded branch cannot zero the jump before the trigger exit
            // arrives.
            grounded = false;

            SetCharacterAction(CharacterAction.Jump);

        }
        else if(grounded)
        {
            // On a floor, vertical speed is held at zero and the action follows horizontal speed;
            // in the air without a jump, the action stays unchanged.
            velocity.y = 0f;

            if(velocity.x != 0)
            {
                SetCharacterAction(CharacterAction.Walk);
            }
            else
            {
                SetCharacterAction(CharacterAction.Idle);
            }

        }

        body.velocity = velocity;
    }

    private void SetCharacterAction(CharacterAction action, bool overwrite = false)
    {
        // FixedUpdate requests Idle or Walk on every step, so this guard fires the event only on a
        // real change unless overwrite is set.
        if(currentAction == action && !overwrite) return;

        Debug.Log("Sending event to change animation to: " + action);

        if (OnActionChanged != null)
            OnActionChanged(action);

        currentAction = action;
    }

    
    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "floor")
        {
            grounded = true;
        }
        else if(col.tag == "npc")
        {
            npcInteractingName = col.gameObject.GetComponent<NPCBehaviour>().npcName;
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if(col.tag == "floor")
        {
            // grounded is a single flag rather than a count, so leaving any floor trigger clears
            // it.
            grounded = false;
        }
    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable so a disabled actor gets no callback.
        Game.OnGamePlayed += StopInteracting;
    }

    private void OnDisable()
    {
        Game.OnGamePlayed -= StopInteracting;
    }

    /// <summary>
    /// The game plays again after a dialog: the Actor can move again
    /// </summary>
    private void StopInteracting()
    {
        interacting = false;
    }

    #region Action Commands
    /// <summary>
    /// Move right Command
    /// </summary>
    public void MoveRight()
    {
        // Ignored while moving left, so holding Left and then pressing Right keeps moving left
        // until Stop resets the value to 0.
        if(horizontalValue > -1)
        { 
            horizontalValue = 1;
            horizontalOrientation = 1;
        }
       
    }

    /// <summary>
    /// Move left Command
    /// </summary>
    public void MoveLeft()
    {
        // The mirror of MoveRight: ignored while moving right.
        if(horizontalValue < 1)
        {
            horizontalValue = -1;
            horizontalOrientation = -1;
        }

    }

    /// <summary>
    /// Stop executing Move Commands
    /// </summary>
    /// <param name="action">Stop Right or Left command</param>
    public void Stop(InputSystem.InputAction action)
    {
        // Either horizontal key resets movement to 0; either vertical key clears the look
        // direction.
        if(action == InputSystem.InputAction.Right || action == InputSystem.InputAction.Left)    horizontalValue = 0;
        else if(action == InputSystem.InputAction.Up || action == InputSystem.InputAction.Down) 
        {
            verticalValue = 0;
            verticalOrientation = Direction.None;
        }

    }

    /// <summary>
    /// Look Up
    /// </summary>
    public void LookUp()
    {
        // Ignored while looking down, until Stop clears the vertical state.
        if (verticalOrientation != Direction.Down)
        {
            Debug.Log("Looking up");

            verticalOrientation = Direction.Up;
            verticalValue = 1;
        }
    }
    /// <summary>
    /// Look Down
    /// </summary>
    public void LookDown()
    {
        if (verticalOrientation != Direction.Up)
        {
            Debug.Log("Looking down");

            verticalOrientation = Direction.Down;
            verticalValue = -1;
        }
    }

    /// <summary>
    /// Interact with item of object
    /// </summary>
    public void Interact()
    {
        // Needs ground contact and a non-blank name from this frame's ray scan.
        if(grounded && !npcInteractingName.IsBlank())
        {
            Debug.Log("Interacting");
            interacting = true;
            // The dialog call comes after interacting is set, and interacting is cleared only by
            // StopInteracting.
            InkSystem.DialogManager.instance.StartDialog(npcInteractingName);
        }
    }

    /// <summary>
    /// Jump
    /// </summary>
    public void Jump()
    {
        if (grounded)
        {
            Debug.Log("Jumping");

            // Only sets a flag; the velocity change happens in the next FixedUpdate.
            jump = true;
        }
    }

    /// <summary>
    /// Shoot
    /// </summary>
    public void Shoot()
    {
        // Only writes a log message.
        Debug.Log("Shoot");
    }
    #endregion

}
