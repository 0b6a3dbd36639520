/*
 * A focus-driven interaction base. OnFocused marks the object as focused, and the next Update
 * calls Interact once. hasInteracted blocks repeats until OnDefocused or a new OnFocused resets
 * it. Subclasses override Interact.
 */
using UnityEngine;

public class Interactable : MonoBehaviour
{
    public float radius = 3f;
    public Transform interactionTransform;
    bool isFocus = false;
    Transform player;
    bool hasInteracted = false;

    void Update()
    {
        if(isFocus && !hasInteracted)
        {
            Debug.Log("Interacting");
            hasInteracted = true;
            Interact();
        }
    }

    public void OnFocused(Transform playerTransform)
    {
        isFocus = true;
        // Reset so that refocusing triggers Interact again.
        hasInteracted = false;
        player = playerTransform;
    }

    public void OnDefocused()
    {
        isFocus = false;
        hasInteracted = false;
        player = null;
    }

    public bool GetFocus()
    {
        return isFocus;
    }

    public virtual void Interact()
    {
        /*
         * Interaction Code
         * Meant to be overid
         */
    }
}
