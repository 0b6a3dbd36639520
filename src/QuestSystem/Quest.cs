/*
 * Serializable quest definition together with its runtime state. ReadStatsFromFile builds an Ink
 * Story from the quest's text asset and fills the essentials and NPC placements from the story's
 * global tags. Accept subscribes the quest to the static Interaction.OnInteraction event, and each
 * interaction is then passed to the current phase. When a phase finishes, the quest asks
 * QuestManager to advance the phase, and after the last phase to complete the quest. Complete and
 * Cancel remove the subscription.
 */
using UnityEngine;
using InteractionSystem;
using InkSystem;
using System;
using Ink.Runtime;

namespace QuestSystem
{
    [System.Serializable]
    public class Quest
    {
        [Header("Name Information")]
        [Tooltip("Quest entire title.")]
        public string title;
        [Tooltip("Background and explanation of quest.")]
        public string questText;
        [Header("Essential Information")]
        [Tooltip("Quest essentials.")]
        public QuestEssentials essentials;
        public TextAsset inkAsset;
        public Story story;
        public enum Progress { Unavailable, Available, Accepted, Completed };
        /// <summary>
        /// Records whether CheckObjectives is attached to Interaction.OnInteraction. Repeated
        /// Accept calls therefore subscribe only once, and unsubscribing is skipped when nothing is
        /// attached.
        /// </summary>
        private bool started = false;
        public System.Collections.Generic.List<NPCnPlaces> Placements = new System.Collections.Generic.List<NPCnPlaces>();
        public System.Collections.Generic.List<QuestFase> fases = new System.Collections.Generic.List<QuestFase>();

    

        public void ReadStatsFromFile()
        {
            story = new Story(inkAsset.text);

            if(story.globalTags != null)
            {
                foreach(string tag in story.globalTags)
                {
                    if(!tag.IsBlank())
                    {
                        // Tags take the form "Key: value, value": the text is split at ':' into a
                        // key and a comma-separated value list, each trimmed. A tag with no ':' is
                        // skipped.
                        string[] allTag = tag.Split(':');

                        if (allTag.Length >= 2)
                        {
                            string[] allValues = allTag[1].Split(',');

                            for (int i = 0; i < allValues.Length; i++)
                            {
                                allValues[i] = allValues[i].Trim();
                            }

                            //For each one, see which type it is
                            if (allTag[0].Trim() == "Alignment")
                            {
                                // Example: "Alignment: 0.5, 0.2, 0.3" stores 0.5, 0.2 and 0.3 in
                                // typeValues 0, 1 and 2. A value that fails to parse stores 0.
                                float diurnal,synthetic,nocturnal;

                                float.TryParse(allValues[0].Trim(), out diurnal);
                                float.TryParse(allValues[1].Trim(), out synthetic);
                                float.TryParse(allValues[2].Trim(), out nocturnal);

                                essentials.aligment.typeValues[0] = diurnal;
                                essentials.aligment.typeValues[1] = synthetic;
                                essentials.aligment.typeValues[2] = nocturnal;
                            }
                            else
                            if (allTag[0].Trim() == "QuestName")
                            {
                                essentials.name = allValues[0];
                            }
                            else
                            if (allTag[0].Trim() == "Level")
                            {
                                int level;
                                // Level parses the whole text after the colon rather than the
                                // comma-split values, so "Level: 2" gives 2 and anything
                                // unparseable gives 0.
                                int.TryParse(allTag[1].Trim(), out level);

                                essentials.level = level;
                            }
                            else
                            if (allTag[0].Trim() == "Placement")
                            {
                                // The first value is the place and each later value is an NPC; for
                                // example, "Placement: Cabin, Hugo, Amelia" adds (Hugo, Cabin) and
                                // (Amelia, Cabin). Entries are appended, so reading twice adds
                                // them twice.
                                for (int i = 1; i < allValues.Length; i++)
                                {
                                    NPCnPlaces newPlacement = new NPCnPlaces();
                                    newPlacement.Place = allValues[0].Trim();
                                    newPlacement.NPC = allValues[i].Trim();
                                    Placements.Add(newPlacement);
                                }
                            }
                        }
                    }

                    
                }
            }
            // Whatever the tags contain, a freshly read quest starts locked.
            essentials.progress = Progress.Unavailable;
        }

       

       public struct NPCnPlaces
        {
            public string NPC;
            public string Place;
        };



        public void Accept()
        {
            essentials.currentFaseID = 0;
            essentials.progress = Progress.Accepted;
            SignListener();
        }

        public void Complete()
        {
            essentials.progress = Progress.Completed;
            UnsignListener();
        }

        void SendCompleteMessage()
        {
            QuestManager.instance.CompleteQuest();
        }

        public void Cancel()
        {
            Clear();
            essentials.progress = Progress.Available;
            UnsignListener();
        }

        public void Clear()
        {
            essentials.currentFaseID = 0;
        }

        public void Lock()
        {
            essentials.progress = Progress.Unavailable;
        }

        public void CompleteFase()
        {
            essentials.currentFaseID++;
        }

        void SignListener()
        {
            if (!started)
            {
                started = true;
                Interaction.OnInteraction += CheckObjectives;
            }
        }

        void UnsignListener()
        {
            if (started)
            {
                started = false;
                Interaction.OnInteraction -= CheckObjectives;
            }
        }

        void CheckObjectives(Interaction.Type interaction, int objectID)
        {
            if (essentials.currentFaseID >= fases.Count)
            {
                return;
            }

            QuestFase fase = fases[essentials.currentFaseID];
            fase.CheckObjectives(interaction, objectID);

            // Worked case with two phases: finishing phase 0 makes QuestManager raise
            // currentFaseID to 1, which is still below 2, so nothing more happens. Finishing phase
            // 1 raises it to 2, and the quest is reported complete.
            if (fase.CheckCompletion())
            {
                // QuestManager.CompleteFase advances the active quest's phase, so this step relies
                // on this quest being the active one.
                QuestManager.instance.CompleteFase();
                if (essentials.currentFaseID >= fases.Count)
                {
                    SendCompleteMessage();
                }
            }
        }
    }
}
