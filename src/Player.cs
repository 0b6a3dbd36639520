/*
 * Moves the player's Rigidbody2D in four directions from keyboard input. Each frame, Update
 * records which WASD and arrow keys are held, in the order they were pressed. It then takes a
 * single direction from the earliest key still held. FixedUpdate turns that direction into the
 * body's velocity. Only one axis moves at a time, so movement is never diagonal.
 */
using System.Collections.Generic;
using UnityEngine;
using QuestSystem;
using AnimationSystem;

[RequireComponent(typeof(Rigidbody2D))]
public class Player : MonoBehaviour
{
    private int horizontalDirection;
    private int verticalDirection;
    public float normalSpeed = 1f;
    Vector2 currentVelocity = Vector2.zero;

    Rigidbody2D body;

    private bool gamePaused = false;

    /// <summary>
    /// Held keys in press order; index 0 is the oldest key still held down.
    /// </summary>
    List<KeyCode> currentlyPressedKeys = new List<KeyCode>();

    bool canMove = true;

    // Start is called before the first frame update
    void Start()
    {
        body = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        CheckAllKeys();
        ComputeInput();
        Animate();
    }

    private void FixedUpdate()
    {
        // Velocity is direction times normalSpeed; for example, -1 * 1f gives -1 on x. Because the
        // velocity is set directly on every physics step, the player stops as soon as no key is
        // held.
        currentVelocity.x = horizontalDirection * normalSpeed;
        currentVelocity.y = verticalDirection * normalSpeed;

        body.velocity = currentVelocity;
    }

    void DetectKeyState(KeyCode keyCode)
    {
        // The Contains checks keep each key in the list at most once.
        if(Input.GetKeyDown(keyCode) && !currentlyPressedKeys.Contains(keyCode))
        {
            currentlyPressedKeys.Add(keyCode);
        }
        else if(Input.GetKeyUp(keyCode) && currentlyPressedKeys.Contains(keyCode))
        {
            currentlyPressedKeys.Remove(keyCode);
        }
    }
    void CheckAllKeys()
    {
        DetectKeyState(KeyCode.A);
        DetectKeyState(KeyCode.W);
        DetectKeyState(KeyCode.S);
        DetectKeyState(KeyCode.D);
        DetectKeyState(KeyCode.LeftArrow);
        DetectKeyState(KeyCode.UpArrow);
        DetectKeyState(KeyCode.DownArrow);
        DetectKeyState(KeyCode.RightArrow);
    }

    void ComputeInput()
    {
        horizontalDirection = 0;
        verticalDirection = 0;

        if (!canMove)
        {
            return;
        }
        else
        {
            if (currentlyPressedKeys.Count > 0)
            {
                //for now, only accept leftmost key that remains pressed
                var key = currentlyPressedKeys[0];
                // Example: hold D, then W. D stays at index 0, so the player moves right;
                // releasing D moves W to index 0 and the player moves up.
                if (key == KeyCode.A || key == KeyCode.LeftArrow)
                {
                    horizontalDirection = -1;
                }
                else if (key == KeyCode.D || key == KeyCode.RightArrow)
                {
                    horizontalDirection = 1;
                }
                else if (key == KeyCode.S || key == KeyCode.DownArrow)
                {
                    verticalDirection = -1;
                }
                else if (key == KeyCode.W || key == KeyCode.UpArrow)
                {
                    verticalDirection = 1;
                }
            }
        }
    }

    void Animate()
    {

    }
}
