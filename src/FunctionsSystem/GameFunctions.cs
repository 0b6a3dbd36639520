/*
 * Singleton component for scene travel and a few game-wide actions. Awake keeps the first
 * instance, caches the OL object and the PlayerModel on DRAMA MANAGER, and records the active
 * scene name. Doors are named Origin_Destination. UseDoor loads the destination by name at once.
 * The ChangePlace coroutine instead loads by build index through LoadingScene, then moves the
 * player to the door named Destination_Origin. SetCurrentScene updates current_place and raises
 * OnSceneChange.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace FunctionsSystem
{

    public class GameFunctions : MonoBehaviour
    {
        public static GameFunctions instance;
        public static event SceneHandler OnSceneChange;
        public delegate void SceneHandler(string scene);

        GameObject player;
        public PlayerModel player_model;

        public Image dialog_background;
        Color dayColour = new Color32(177, 148, 251, 255);
        Color nightColour = new Color32(148, 183, 251, 255);
        Color lerpedColour;

        public bool narration;

        public string current_place = "Cabin";
        string current_door = string.Empty;
        bool changing_scene = false;

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
                player = GameObject.Find("OL");
                player_model = GameObject.Find("DRAMA MANAGER").GetComponent<PlayerModel>();
                current_place = SceneManager.GetActiveScene().name;
            }
            else
            {
                // Destroying the whole GameObject removes any later copy, so instance keeps
                // pointing at the first one that woke.
                Destroy(gameObject);
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void changeColourBG(string state)
        {
            // Any state other than "start" turns narration off and sets the other background
            // colour.
            if (state == "start")
            {
                narration = true;
                dialog_background.color = nightColour;
            }
            else
            {
                narration = false;
                dialog_background.color = dayColour;
            }
        }

        public void ChangeAlignment(float d, float s, float n)
        {
            // Adds to the alignment directly, so PlayerModel's change counters and history are not
            // updated.
            player_model.playerAligment.ModifyAlignmentByAmmount(d, s, n);
        }

        public string get_current_scene()
        {
            return current_place;
        }

        /// Doors and level loader
        public void UseDoor(string doorname)
        {
            // SPLIT STRING TO GET ORIGIN AND DESTINATION
            string[] org_dest = doorname.Split(new char[] { '_' });
            // For example, "Cabin_Pools" gives current_door "Cabin" and current_place "Pools".
            // Parts after the second underscore are ignored, and a name without an underscore logs
            // an error and changes nothing.
            if (org_dest.Length <= 1)
            {
                Debug.LogError("ERROR in GameFunctions: Doorname does not have two values");
                return;
            }
            current_door = org_dest[0].Trim();
            current_place = org_dest[1].Trim();
            // Only ChangePlace clears changing_scene; UseDoor leaves it set.
            this.changing_scene = true;
            // The name must match a scene in the build settings, and LoadScene finishes on the
            // next frame.
            SceneManager.LoadScene(current_place);
        }

        IEnumerator ChangePlace(string doorname)
        {
            // SPLIT STRING TO GET ORIGIN AND DESTINATION
            string[] org_dest = doorname.Split(new char[] { '_' });
            string origin = org_dest[0];
            // The name must contain an underscore, or reading org_dest[1] throws
            // IndexOutOfRangeException.
            string destination = org_dest[1];

            // LOAD ASYNC DEST
            yield return StartCoroutine(LoadingScene(destination));

            // FIND TARGET DOOR AND SET PLAYER POS TO IT
            Vector3 new_player_pos = FindTargetDoor(org_dest);
            player.transform.position = new_player_pos;

            this.current_door = string.Empty;
            this.changing_scene = false;
            // CHANGE LEVEL
            this.current_place = destination;
        }

        public void SetCurrentScene(string scene)
        {
            this.current_place = scene;
            // The event fires only when at least one handler is subscribed.
            if(OnSceneChange != null)
            {
                OnSceneChange(scene);
            }
        }

        IEnumerator LoadingScene(string destination)
        {
            // Only CentralPlaza, ObservationDeck and Pools map to build indices 0, 1 and 2, and
            // any other name loads nothing. The two yields let the synchronous load finish before
            // the caller looks for the door.
            if (destination == "CentralPlaza")
            {
                SceneManager.LoadScene(0);
            }
            else if (destination == "ObservationDeck")
            {
                SceneManager.LoadScene(1);
            }
            else if (destination == "Pools")
            {
                SceneManager.LoadScene(2);
            }
            yield return null;
            yield return null;
        }



        /// <summary>
        /// Reverses the pair, so leaving Cabin for Pools lands at the Pools_Cabin door. If that
        /// door is missing, Find returns null and the transform access throws
        /// NullReferenceException.
        /// </summary>
        Vector3 FindTargetDoor(string[] org_dest)
        {
            // Set destination to origin to catch the target
            var target_door = org_dest[1] + "_" + org_dest[0];
            // Find the target and set position
            var new_player_pos = GameObject.Find(target_door).transform.position;
            return new_player_pos;
        }

    }
}
