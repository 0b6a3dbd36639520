/*
 * An item asset created from the editor menu; Use is virtual and by default only logs.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Item", menuName = "Inventory/Item")]
public class Item : ScriptableObject
{
    public Sprite icon;
    /// <summary>
    /// Hides the inherited name with new, so this display name is kept separately from the asset
    /// name.
    /// </summary>
    public new string name = "New Item";

    public virtual void Use()
    {
        //Use item
        //Something may happen
        Debug.Log("Usando " + name);
    }

    public void RemoveFromInventory()
    {
        Inventory.instance.Remove(this);
    }
}
