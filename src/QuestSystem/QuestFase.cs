/*
 * One quest phase: a list of objectives that interactions update, finished once every objective is
 * complete.
 */
using System.Collections.Generic;
using UnityEngine;
using InteractionSystem;

namespace QuestSystem
{
    [System.Serializable]
    public class QuestFase
    {
        public List<QuestObjective> objectives = new List<QuestObjective>();

        public void Complete()
        {
            foreach(QuestObjective qo in objectives)
            {
                qo.isComplete = true;
            }
        }

        public void Clear()
        {
            foreach(QuestObjective qo in objectives)
            {
                qo.Clear();
            }
        }

        public void CheckObjectives(Interaction.Type interaction, int objectID)
        {
            // A Drop is routed to Collection objectives with a count of -1, so dropping an item
            // undoes one collected item. Every other type adds 1 to objectives of the same type.
            int count = 1;
            if(interaction == Interaction.Type.Drop)
            {
                count = -1;
                interaction = Interaction.Type.Collection;
            }
            foreach(QuestObjective qo in objectives)
            {
                if(qo.type == interaction)
                {
                    qo.UpdateProgress(objectID, count);
                }
            }
        }

        public bool CheckCompletion()
        {
            // A phase with no objectives counts as complete at once.
            bool isCompleted = true;
            foreach(QuestObjective qo in objectives)
            {
                if (!qo.isComplete)
                {
                    isCompleted = false;
                    break;
                }
            }

            return isCompleted;
        }
    }
}
