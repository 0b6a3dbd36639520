/*
 * An Interactable that adds its item to the Inventory when interacted with.
 */
using UnityEngine;

public class ItemPickup : Interactable
{
    public Item item;

    public override void Interact()
    {
        base.Interact();

        PickUp();
    }

    void PickUp()
    {
        //Add to inventory
        Debug.Log("Peguei você, " + item.name);
        bool wasPicked = Inventory.instance.Add(item);


        // Destroyed only when Add succeeded, so a full inventory leaves the pickup in the scene.
        if (wasPicked)
        {
            Destroy(gameObject);
        }
    }

   
}
