/*
 * Tracks which place each NPC is in and spawns the matching NPCs whenever a scene loads. On each
 * sceneLoaded event it records the scene name, finds the scene's CharacterSpawner and spawns every
 * character whose current place equals that name. PlaceActor changes a character's place and
 * spawns it at once if the new place is the scene already loaded. Place names are compared with
 * scene names as plain strings, so the two must match exactly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using QuestSystem;

namespace QuestSystem.CharacterPlacement
{
    public class CharacterPlaceManager : MonoBehaviour
    {
        public static CharacterPlaceManager instance;
        private string currentScene;
        private CharacterSpawner currentSpawner;

        public CharacterInstance[] characterInstances;


        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                // Destroy(this) removes only this component from a duplicate; its GameObject stays
                // in place.
                Destroy(this);
            }
        }

        private void OnEnable()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        private void OnDisable()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            Debug.Log("SCENE LOADED");

            currentScene = scene.name;

            //Get reference to current Spawner
            currentSpawner = (CharacterSpawner)FindObjectOfType(typeof(CharacterSpawner));

            if (currentSpawner != null)
            {
                PositionAllActorsInScene();
            }
            else
            {
                Debug.LogError("ERROR in CharacterPlaceManager: There is no spawner in scene!");
            }
        }

        public void PlaceActor(string npcName, string placeName, int positionID = 0)
        {
            //Get NPC instance from name
            int ID = GetActorID(npcName);
            if (ID == -1)
            {
                Debug.LogError("ERROR in CharacterPlaceManager: There is no Actor in array.");
                return;
            }
            else
            {
                characterInstances[ID].SetCurrentPlacement(placeName, positionID);
            }

            //If current scene is the new place
            if (placeName == currentScene)
            {
                // A place other than the loaded scene only updates the record; the character
                // appears when that scene next loads.
                currentSpawner.SpawnCharacter(characterInstances[ID].prefab, characterInstances[ID].GetCurrentPositionID());
            }
        }

        private void ResetAllActors()
        {
            int positionID = 0;
            foreach(CharacterInstance characterInstance in characterInstances)
            {
                // Every character goes to "Plaza", with spawner indices counting up from 0 in
                // array order; for example, the third character gets index 2.
                characterInstance.SetCurrentPlacement("Plaza", positionID);
                positionID++;
            }
        }

        private void PositionAllActorsInScene()
        {
            foreach(CharacterInstance characterInstance in characterInstances)
            {
                // GetCurrentPlace turns a blank place into "Plaza", so such characters spawn only
                // in a scene named Plaza.
                if(characterInstance.GetCurrentPlace() == currentScene)
                {
                    currentSpawner.SpawnCharacter(characterInstance.prefab, characterInstance.GetCurrentPositionID());
                }
            }
        }

        public string GetActorPlacement(string npcName)
        {
            int ID = GetActorID(npcName);
            if (ID >= 0)
            {
                return characterInstances[ID].GetCurrentPlace();
            }
            else
            {
                Debug.LogError("ERROR in CharacterPlaceManager: There is no Actor in array.");
                return "Plaza";
            }
        }

        int GetActorID(string npcName)
        {
            for(int i = 0; i< characterInstances.Length; i++)
            {
                // Both names are trimmed before an exact, case-sensitive comparison; the first
                // match wins, and -1 means no match.
                if(characterInstances[i].name.Trim()== npcName.Trim())
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
