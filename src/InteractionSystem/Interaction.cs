using System.Collections.Generic;
using UnityEngine;

namespace InteractionSystem
{
    public class Interaction
    {
        /// <summary>
        /// List of character names and their corresponding IDs
        /// </summary>
        public static Dictionary<string, int> namesAndIDs = new Dictionary<string, int>()
        {
            {"Hugo", 101},
            {"Player", 100},
            {"OL", 100},
            {"Julio", 102}
        };

        /// <summary>
        /// Handler for interaction event
        /// </summary>
        /// <param name="interaction">Type of interaction</param>
        /// <param name="targetID">ID of target (source for characters, anything else if not yet defined)</param>

        public delegate void InteractionHandler(Type interaction, int targetID);

        /// <summary>
        /// Handler event for external media in need of interaction messages input
        /// </summary>
        public static event InteractionHandler OnInteraction;

        /// <summary>
        /// Send this event to external media with a certain ID
        /// </summary>
        /// <param name="interaction">Is this a Collection, a Conversation or what?</param>
        /// <param name="targetID">ID (numeric) of object or character that was interacted with</param>
        public static void SendInteractionEvent(Type interaction, int targetID)
        {
            if (OnInteraction != null)  OnInteraction(interaction, targetID);
        }

        /// <summary>
        /// Send this event to external media with a certain string in plain English
        /// </summary>
        /// <param name="interaction">Is this a Collection, a Conversation or what?</param>
        /// <param name="targetInfo"> > Name (string) of object as is on the namesAndIDs list <</param>
        public static void SendInteractionEvent(Type interaction, string targetInfo)
        {
            int ID = 100;

            if( namesAndIDs.ContainsKey(targetInfo) )   ID = namesAndIDs[targetInfo];

            if (OnInteraction != null)  OnInteraction(interaction, ID);
        }

        /// <summary>
        /// Get numeric ID of object by sending it a string containing the name of this object
        /// </summary>
        /// <param name="name">Name used to identify object in namesAndIDs Dictionary</param>
        /// <returns>Corresponding ID, or -1 if object is not in namesAndIDs dictionary</returns>
        public static int GetIDByName(string name)
        {
            int result = -1;

            if (namesAndIDs.ContainsKey(name))  result = namesAndIDs[name];

            return result;
        }

        /// <summary>
        /// Get name of object by sending it a numeric ID
        /// </summary>
        /// <param name="id">ID used to identify object in namesAndIDs Dictionary</param>
        /// <returns>Corresponding name, or "---" if object is not in namesAndIDs dictionary</returns>
        public static string GetNameByID(int id)
        {
            foreach(KeyValuePair<string, int> pair in namesAndIDs)
            {
                if (pair.Value == id)   return pair.Key; //Simple as that
            }

            return "---";
        }


        /// <summary>
        /// Kinds of interaction the game supports. Possibly we will never touch this again til the game is over, but this could change in the future.
        /// </summary>
        public enum Type    {Collection, Drop, Conversation, Extermination, Interaction, Location }


    }
}
