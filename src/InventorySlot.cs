using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventorySlot : MonoBehaviour
{
    /*
     * The inventory slot is what manages each individual space in the inventory
     * and how the item icons appear there
     */

    //The inventory slots have icons and remove buttons
    public Image icon;
    public Button removeButton;
    private Item item; //current item in slot. Null if no item in slot

    /*
     * Place an item in slot and enable button if clicked
     */
    public void AddItem(Item newItem)
    {
        item = newItem;

        icon.sprite = item.icon;
        icon.enabled = true;
        removeButton.interactable = true;
    }

    // if slot is empty, no item, icon disabled and button unusable
    public void ClearSlot()
    {

        item = null;

        icon.sprite = null;
        icon.enabled = false;
        removeButton.interactable = false;
    }

    public void OnRemoveButton()
    {
        Inventory.instance.Remove(item);
    }

    public void UseItem()
    {
        if (item != null)
        {
            item.Use();
        }
    }
}
