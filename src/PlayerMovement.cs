/*
 * Caches the InputReceiver on the same GameObject at start; Update does nothing.
 */
using UnityEngine;
using InputSystem;

public class PlayerMovement : MonoBehaviour
{
    private Rigidbody2D rigidBody;
    private InputReceiver inputReceiver;

    void Start()
    {
        inputReceiver = GetComponent<InputReceiver>();
    }

    void Update()
    {
        
    }
}
