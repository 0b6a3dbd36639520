/*
 * Serializable record of where an NPC stands: its current place name and spawner index, plus the
 * previous pair, with getters that supply fallbacks.
 */
using UnityEngine;
using QuestSystem;

namespace QuestSystem.CharacterPlacement
{
    [System.Serializable]
    public class CharacterInstance
    {
        public string name;
        public Transform prefab;
        private string lastIdlePlace;
        private int lastSpawnerID;
        private string currentPlace;
        private int currentSpawnerID;

        public CharacterInstance(string npcName, string place, int spawnerID = 0)
        {
            name = npcName;
            lastIdlePlace = currentPlace = place;
            lastSpawnerID = currentSpawnerID = spawnerID;
        }

        public void SetCurrentPlacement(string newIdlePlace, int spawnerID = 0)
        {
            // The current placement is shifted into the "last" fields before it is overwritten,
            // which keeps one step of history.
            lastIdlePlace = currentPlace;
            lastSpawnerID = currentSpawnerID;
            currentPlace = newIdlePlace;
            currentSpawnerID = spawnerID;
        }

        public string GetCurrentPlace()
        {
            // A blank place reads as "Plaza".
            if(currentPlace.IsBlank())
            {
                return "Plaza";
            }

            return currentPlace;
        }

        public int GetCurrentPositionID()
        {
            // A negative spawner index reads as 0.
            if(currentSpawnerID < 0)
            {
                return 0;
            }

            return currentSpawnerID;
        }
    }
}
