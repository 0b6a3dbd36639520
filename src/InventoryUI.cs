/*
 * Toggles the inventory panel with the Inventory button and redraws the slots whenever the
 * inventory reports a change.
 */
using UnityEngine;

public class InventoryUI : MonoBehaviour
{
    public Transform itemsParent;
    public GameObject inventoryUI;

    Inventory inventory;

    InventorySlot[] slots;

    void Start()
    {
        // Found once, in hierarchy order; slot i shows items[i].
        slots = itemsParent.GetComponentsInChildren<InventorySlot>();
    }

    void Update()
    {
        if (Input.GetButtonDown("Inventory"))
        {
            inventoryUI.SetActive(!inventoryUI.activeSelf);
        }
    }

    void OnEnable()
    {
        if ( inventory == null )
        {
            inventory = Inventory.instance;
        }
        // Paired with the removal in OnDisable so a disabled UI receives no updates.
        inventory.onItemChangedCallback += UpdateUI;
    }

    void OnDisable()
    {
        inventory.onItemChangedCallback -= UpdateUI;
    }

    void UpdateUI()
    {
        for(int i = 0; i < slots.Length; i++)
        {
            // With 4 slots and 2 items, slots 0 and 1 are filled and slots 2 and 3 are cleared;
            // items past the last slot are not shown.
            if(i < inventory.items.Count)
            {
                slots[i].AddItem(inventory.items[i]);
            }
            else
            {
                slots[i].ClearSlot();
            }
        }
    }

}
