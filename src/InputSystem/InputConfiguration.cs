using System.Collections.Generic;
using UnityEngine;

namespace InputSystem
{
    /// <summary>
    /// (STATIC CLASS) Provides all information about the current configuration of Key-InputAction mapping for player's input.
    /// </summary>
    public static class InputConfiguration
    {
        /// <summary>Filepath to disk resource that contains map of mapped keys for input actions.</summary>
        private static string filePath = "/inputConfiguration.gd";

        /// <summary>Map of mapped keys for input actions.</summary>
        private static Dictionary<InputAction, KeyCode> keyConfiguration = new Dictionary<InputAction, KeyCode>();

        /// <summary>Bool to control if input has been loaded already.</summary>
        private static bool inputLoaded = false;

        public static void SaveConfiguration()
        {
            Serialization.Serialize<Dictionary<InputAction, KeyCode>>(keyConfiguration, filePath);
        }

        /// <summary>
        /// Load keyboard mapping from file and into keyConfiguration map. Does that by using Serialization.Deserialize function as galactic wisdom demands.
        /// </summary>
        public static void LoadConfiguration()
        {
            if(!inputLoaded)
            {
                ClearConfiguration();
                LoadCustomConfiguration();
                inputLoaded = true;
            }
            
        }

        public static void Clear()
        {
            ClearConfiguration();
        }

        /// <summary>
        /// Get KeyCode mapped to given action from keyboard configuration map, if configuration contains said action. Else return empty KeyCode.
        /// </summary>
        /// <param name="action">InputAction the searched KeyCode is mapped to.</param>
        /// <returns>KeyCode mapped to given action, if configuration exists. Else, empty Keycode.</returns>
        public static KeyCode GetKeyCode(InputAction action)
        {
            if(keyConfiguration.ContainsKey(action))    return keyConfiguration[action];
            return KeyCode.None;
        }

        /// <summary>
        /// Set KeyCode mapped to given action on keyboard configuration map. Creates a new entry for key-value pair (InputAction, KeyCode), if said map doesn't
        /// have entry for provided InputAction.
        /// </summary>
        /// <param name="action">InputAction that will be mapped to provided KeyCode.</param>
        /// <param name="newKeyCode">KeyCode that will map to query InputAction.</param>
        public static void SetKeyCode(InputAction action, KeyCode newKeyCode)
        {
            if(keyConfiguration.ContainsKey(action))    keyConfiguration[action] = newKeyCode;
            else                                        keyConfiguration.Add(action, newKeyCode);

            SaveConfiguration();
        }

        /// <summary>
        /// Load custom configuration from file and load it into keyConfiguration map. Creates custom file if file doesn't exists, "migrating" from
        /// tha default configuration.
        /// </summary>
        private static void LoadCustomConfiguration()
        {
            Dictionary<InputAction, KeyCode> customConfiguration;
            customConfiguration = Serialization.Deserialize<Dictionary<InputAction, KeyCode>>(filePath);
            
            if(customConfiguration.Count > 0)
            {
                foreach(KeyValuePair<InputAction, KeyCode> pair in customConfiguration)
                {
                    Debug.Log("Adding to configuration the pair (InputAction " + pair.Key + ", KeyCode " + pair.Value + ")");
                    SetKeyCode(pair.Key, pair.Value);
                }
            }
            else
            {
                LoadDefaultConfiguration();
                SaveConfiguration();
            }
        }

        /// <summary>
        /// Clear current keyConfiguration map
        /// </summary>
        private static void ClearConfiguration()
        {
            if(keyConfiguration.Count > 0)  keyConfiguration.Clear();
        }

        /// <summary>
        /// Load default configuration, mapping among available InputActions for this game and KeyCodes corresponding to default Unity keyboard settings.
        /// </summary>
        private static void LoadDefaultConfiguration()
        {
            SetKeyCode(InputAction.Right, KeyCode.RightArrow);   //Arrows
            SetKeyCode(InputAction.Left, KeyCode.LeftArrow);
            SetKeyCode(InputAction.Up, KeyCode.UpArrow);
            SetKeyCode(InputAction.Down, KeyCode.DownArrow);
            SetKeyCode(InputAction.Jump, KeyCode.Space);         //Space
            SetKeyCode(InputAction.Shoot, KeyCode.LeftShift);    //L. Shift
            SetKeyCode(InputAction.Interact, KeyCode.E);         //E
        }
    }
}
