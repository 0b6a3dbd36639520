/*
 * Serializable objective that counts interactions with one object id toward a goal and keeps a
 * progress title in step with the count.
 */
using UnityEngine;
using InteractionSystem;

namespace QuestSystem
{
    [System.Serializable]
    public class QuestObjective
    {
        public Interaction.Type type;
        public bool isComplete;
        public int objectCount;
        public int objectGoal;
        public int objectID;
        public string title { get; private set; }


        public void UpdateProgress(int objID, int objCount)
        {
            // Interactions with any other object id are logged and ignored.
            if(objID != objectID)
            {
                Debug.Log("CHECK in QuestSystem: Object ID not equals to Objective's.");
                return;
            }
            // objCount may be negative, so the count can fall back below the goal and isComplete
            // turn false again. For example, with goal 3, a count of 3 is complete; a drop makes
            // it 2 and incomplete.
            objectCount += objCount;

            CheckCompletion();
            UpdateText();
        }

        void UpdateText()
        {
            // Example title: "Collect ObjectID 7: 2/3". The title is set only after an update or a
            // Clear.
            title = TypeToString(type) +" ObjectID " + objectID + ": " + objectCount + "/" + objectGoal;
        }

        public void StartObjective()
        {

        }


        void CheckCompletion()
        {
            isComplete = objectCount >= objectGoal;
        }

        public void Clear()
        {
            objectCount = 0;
            CheckCompletion();
            UpdateText();
        }

        public string TypeToString(Interaction.Type objectiveType) {
            switch (objectiveType)
            {
                case Interaction.Type.Collection:
                    return "Collect";
                case Interaction.Type.Conversation:
                    return "Talk to";
                case Interaction.Type.Extermination:
                    return "Kill";
                case Interaction.Type.Interaction:
                    return "Interact with";
                case Interaction.Type.Location:
                    return "Go to";
            }
            // Any type not listed gives "Null".
            return "Null";
        }
    }
}
