/*
 * A singleton list of up to space items. Add and Remove notify listeners through
 * onItemChangedCallback.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour
{
    public static Inventory instance;

    public delegate void OnItemChanged();
    public OnItemChanged onItemChangedCallback;

    public int space = 4;
    public List<Item> items = new List<Item>();

    void Awake()
    {
        // A later Inventory leaves the existing instance in place and is not kept across scene
        // loads.
        if (instance != null)
        {
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }


    public bool Add(Item item)
    {
        // With space 4, a fifth Add returns false, leaves the list unchanged and fires no
        // callback.
        if(items.Count >= space)
        {
            Debug.Log("Inventory Full!");
            return false;
        }
        items.Add(item);

        if (onItemChangedCallback != null)
        {
            onItemChangedCallback.Invoke();
        }
        return true;
    }

    public void Remove(Item item)
    {
        // The callback fires even when the item was not in the list.
        items.Remove(item);

        if (onItemChangedCallback != null)
        {
            onItemChangedCallback.Invoke();
        }
    }

}
