/*
 * Serializable pair of an item's numeric id and its name.
 */
using UnityEngine;

namespace QuestSystem
{
    [System.Serializable]
    public class Item
    {
        public int id;
        public string name;
    }
}
