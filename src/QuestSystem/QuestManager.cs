/*
 * Central quest registry and state machine, kept as a single instance that survives scene loads.
 * Awake fills questCatalog from one of three sources. Start numbers the quests by catalog index
 * and maps their names to those indices. The Accept, Cancel and Complete methods move one active
 * quest at a time through Available, Accepted and Completed, raising static events along the way.
 * Completing enough quests in a level locks that level's quests and opens the next level's. Quests
 * call back through QuestManager.instance for phase and completion changes, so they depend on this
 * singleton existing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using InteractionSystem;
using InkSystem;
using QuestSystem.CharacterPlacement;

namespace QuestSystem
{
    public class QuestManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance to wake; any later instance destroys its own GameObject.
        /// </summary>
        public static QuestManager instance;
        public enum QuestOrigin { Seed, Fake, Ink };
        /// <summary>
        /// Chooses where Awake loads the catalog from: the fake generator, the Ink files, or seed
        /// quests read by the GA_Tests component.
        /// </summary>
        public QuestOrigin quest_origin = QuestOrigin.Fake;
        public bool FakeData = true;
        public int CurrentLevel;

        /// <summary>
        /// Number of completions needed before CompleteQuest moves to the next level; Start resets
        /// it to 1 whatever the inspector holds.
        /// </summary>
        public int QuestsPerLvlLimit = 1;

        public bool OpenAllQuests;
        FakeQuestGenerator fakeQuestGenerator;
        GA_Tests gaTests;
        GA gascript;

        public int num_quests_per_lvl;
        public int num_lvl;
        public int type_of_fake_data;
        public int questsDoneInLvL;
        public int TotalLvls;
        [Header("Currently Active Quest")]
        public int activeQuestID;
        [Header("Proposed Quests")]
        public List<QuestEssentials> proposedQuests = new List<QuestEssentials>();
        /// <summary>
        /// Maps quest names to catalog indices; built in Start and used by the name lookups.
        /// </summary>
        private Dictionary<string, int> stringQuestCatalog = new Dictionary<string, int>();
        [Header("All Quests in Game")]
        public List<Quest> questCatalog = new List<Quest>();

        public delegate void QuestHandler();
        /// <summary>
        /// These events are static, so subscribers need no reference to the manager instance.
        /// </summary>
        public static event QuestHandler OnQuestAccepted;
        public static event QuestHandler OnQuestCompleted;
        public static event QuestHandler OnQuestCanceled;
        public static event QuestHandler OnLevelChanged;

        /// <summary>
        /// Raises the event only when it has subscribers; the other Send methods follow the same
        /// check.
        /// </summary>
        void SendOnQuestAcceptedEvent()
        {
            if (OnQuestAccepted != null)
            {
                OnQuestAccepted();
            }
        }

        void SendOnQuestCompletedEvent()
        {
            if (OnQuestCompleted != null)
            {
                OnQuestCompleted();
            }
        }

        void SendOnQuestCanceledEvent()
        {
            if (OnQuestCanceled != null)
            {
                OnQuestCanceled();
            }
        }
        void SendOnLevelChangedEvent()
        {
            if (OnLevelChanged != null)
            {
                OnLevelChanged();
            }
        }

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
                // DontDestroyOnLoad keeps the manager and its catalog alive across scene changes.
                // The sceneLoaded handler is added only for this surviving instance, matching the
                // removal in OnDestroy.
                DontDestroyOnLoad(transform.gameObject);
                SceneManager.sceneLoaded += OnSceneLoaded;
                fakeQuestGenerator = GetComponent<FakeQuestGenerator>();
				// Both components are looked up on a GameObject named "DRAMA MANAGER", which must
				// be present when the first instance wakes.
				gaTests = GameObject.Find("DRAMA MANAGER").GetComponent<GA_Tests>();
                gascript = GameObject.Find("DRAMA MANAGER").GetComponent<GA>();


                // Filling the catalog in Awake puts it in place before Start numbers the quests
                // and builds the name map.
                if (quest_origin == QuestOrigin.Fake)
                {
                    Debug.Log("Creating Fake Quests");
                    fakeQuestGenerator.FillQuestCatalog_FakeQuests(questCatalog, num_quests_per_lvl, num_lvl, type_of_fake_data, OpenAllQuests);
                }
                else if (quest_origin == QuestOrigin.Ink)
                {
                    foreach (Quest q in questCatalog)
                    {
                        // Each Ink-backed quest parses its own tags, which also resets it to
                        // Unavailable.
                        q.ReadStatsFromFile();
                    }
                }
                else
                {
					gaTests.ReadSeedQuests (questCatalog);
                }

            }
            else if (instance != this)
            {
                // A duplicate destroys its whole GameObject, so only the first manager persists.
                Destroy(gameObject);
            }
        }

        void OnDestroy()
        {
            if(instance == this)
            {
                SceneManager.sceneLoaded -= OnSceneLoaded;
            }
        }

        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // While a quest is active, OnQuestAccepted is raised again after every scene load, so
            // listeners in the new scene receive the current quest.
            if (HasActiveQuest())
            {
                SendOnQuestAcceptedEvent();
            }
        }
        // Start is called before the first frame update
        void Start()
        {
            //Reset currentID, cuz this is not scene-oriented yet.
            activeQuestID = -1;

            // Start resets the level, the counters and the active quest, so inspector values for
            // these fields do not carry into play.
            CurrentLevel = 0;

            questsDoneInLvL = 0;

            QuestsPerLvlLimit = 1;

            // Must run before any ID or name lookup; it also fixes each quest's id to its catalog
            // index.
            FillInStringCatalog();

            // Ink quests start at level 1 with the first three catalog quests open and proposed,
            // and then the dialog system is initialised.
            if (quest_origin == QuestOrigin.Ink)
            {
                CurrentLevel = 1;
                SetUpLvl_1();
                DialogManager.instance.Initialize();
            }


        }

        void SetUpLvl_1()
        {
            // Requires at least three quests in the catalog; they are proposed in the order 0, 1,
            // 2.
            questCatalog[0].essentials.progress = Quest.Progress.Available;
            questCatalog[2].essentials.progress = Quest.Progress.Available;
            questCatalog[1].essentials.progress = Quest.Progress.Available;

            proposedQuests.Add(questCatalog[0].essentials);
            proposedQuests.Add(questCatalog[1].essentials);
            proposedQuests.Add(questCatalog[2].essentials);

        }

        void FillInStringCatalog()
        {
            for(int i = 0; i<questCatalog.Count; i++)
            {
                questCatalog[i].essentials.id = i;
                // Ids equal indices, so the fourth quest gets id 3. Dictionary.Add throws on a
                // repeated name, so quest names in the catalog must be unique.
                stringQuestCatalog.Add(questCatalog[i].essentials.name, questCatalog[i].essentials.id);
            }
        }



        /// <summary>
        /// The checks run in order, and each failure logs an error and returns. The ID must be in
        /// range, the quest must be neither Unavailable nor Completed, and no other quest may be
        /// active.
        /// </summary>
        public void AcceptQuest(int questID)
        {
            if (!IsQuestExistent(questID))
            {
                Debug.LogError("ERROR in QuestSystem: Quest " + questID + " doesn't exist, but game is trying to accept it.");
                return;
            }

            if (questCatalog[questID].essentials.progress == Quest.Progress.Unavailable)
            {
                Debug.LogError("ERROR in QuestSystem: Quest " + questID + " is unavailable, but game is trying to accept it.");
                return;
            }

            if(questCatalog[questID].essentials.progress == Quest.Progress.Completed)
            {
                Debug.LogError("ERROR in QuestSystem: Quest " + questID + " has been completed, but game is trying to reaccept it.");
                return;
            }

            if (activeQuestID >= 0)
            {
                Debug.LogError("ERROR in QuestSystem: There is already and active quest of ID "+activeQuestID);
                return;
            }

            // Quest.Accept resets the phase to 0 and subscribes the quest to interactions before
            // it becomes active and the event fires.
            questCatalog[questID].Accept();
            activeQuestID = questID;
            // The GA_Tests component is told about every accepted quest.
            gaTests.QuestLog(questCatalog[questID].essentials);
            SendOnQuestAcceptedEvent();

        }


        /// <summary>
        /// Accepts a quest given either its catalog index as text or its name.
        /// </summary>
        public void AcceptQuestByString(string questName)
        {
            int questID = 0;
            // Numeric text is taken as an index, so "2" accepts quest 2 even if some quest is
            // named "2".
            bool isNumber = int.TryParse(questName, out questID);
            if (isNumber)
            {
                AcceptQuest(questID);
            }
            else
            {
                Debug.Log("Trying to find ID for quest" + questName);
                // An unknown name yields -1, which IsQuestExistent rejects, so nothing is
                // accepted.
                int id = GetQuestIDByString(questName);
                Debug.Log("Quest ID is "+id);
                if (IsQuestExistent(id))
                {
                    Debug.Log("Accepting quest!");
                    AcceptQuest(id);
                }
            }
        }

        public bool HasActiveQuest()
        {
            return activeQuestID >= 0;
        }
        /// <summary>
        /// Only an Accepted active quest can be cancelled. Quest.Cancel resets its phase, makes it
        /// Available again and removes its interaction listener.
        /// </summary>
        public void CancelCurrentQuest()
        {
            //Get ID of current quest;
            int questID = activeQuestID;
            //If current quest is not active, drop error
            if (!IsQuestExistent(questID))
            {
                Debug.LogError("ERROR in QuestSystem: There is no active quest to cancel.");
                return;
            }
            //Else, if current quest is not Accepted, this is bugged
            else if (questCatalog[questID].essentials.progress != Quest.Progress.Accepted)
            {
                Debug.LogError("ERROR in QuestSystem: Quest " + questID + " has not been accepted, but game is trying to cancel it.");
                return;
            }
            //Execute Cancel
            questCatalog[questID].Cancel();
            activeQuestID = -1;
            SendOnQuestCanceledEvent();
        }

        public int GetCurrentFaseID()
        {
            // Returns the active quest's phase index, or -1 when no quest is active.
            int faseID = -1;
            if(IsQuestExistent(activeQuestID))
            {
                faseID = questCatalog[activeQuestID].essentials.currentFaseID;
            }
            return faseID;
        }



        /// <summary>
        /// Called by the active Quest when all of a phase's objectives are complete. It only
        /// advances the phase counter; the Quest itself then checks whether that was the last
        /// phase.
        /// </summary>
        public void CompleteFase()
        {
            int questID = activeQuestID;

            if (!IsQuestExistent(questID))
            {
                Debug.LogError("ERROR in QuestSystem: There is no active quest to complete.");
                return;
            }
            //Else, if current quest is not Accepted, this is bugged
            else if (questCatalog[questID].essentials.progress != Quest.Progress.Accepted)
            {
                Debug.LogError("ERROR in QuestSystem: Quest " + questID + " has not been accepted, but game is trying to complete it.");
                return;
            }

            questCatalog[questID].CompleteFase();

        }

        /// <summary>
        /// Called by the active Quest after its last phase.
        /// </summary>
        public void CompleteQuest()
        {
            int questID = activeQuestID;
            //If current quest is not active, drop error
            if (!IsQuestExistent(questID))
            {
                Debug.LogError("ERROR in QuestSystem: There is no active quest to complete.");
                return;
            }
            //Else, if current quest is not Accepted, this is bugged
            else if (questCatalog[questID].essentials.progress != Quest.Progress.Accepted)
            {
                Debug.LogError("ERROR in QuestSystem: Quest " + questID + " has not been accepted, but game is trying to complete it.");
                return;
            }

            // Example with QuestsPerLvlLimit 1 at level 2: the count becomes 1, so ChangeLevel
            // moves to level 3 and resets the count. At level 5 or above, the same condition loads
            // the scene at build index 1 instead.
            questsDoneInLvL++;
            //Complete Quest
            if(questsDoneInLvL >= QuestsPerLvlLimit && CurrentLevel < 5)
            {
                ChangeLevel(CurrentLevel + 1);
            }
            else if (CurrentLevel >= 5 && questsDoneInLvL >= QuestsPerLvlLimit)
            {
                SceneManager.LoadScene(1);
            }
            

            // The level change above runs first, so during ChangeLevel and its OnLevelChanged
            // event this quest is still Accepted and active.
            questCatalog[questID].Complete();
            activeQuestID = -1;

            SendOnQuestCompletedEvent();

        }

        public void OpenLvl(int open_lvl, int close_lvl)
        {
            // Clears the proposals, locks the current level's quests, sets CurrentLevel to
            // open_lvl, then opens and proposes that level's quests. questsDoneInLvL is left
            // unchanged.
            proposedQuests.Clear();
            List<Quest> questList = new List<Quest>();
            questList = GetQuestsByLvl(CurrentLevel);
            ChangeQuestsProgress(questList, Quest.Progress.Unavailable);
            CurrentLevel = open_lvl;

            List<Quest> questList2 = new List<Quest>();
            questList2 = GetQuestsByLvl(CurrentLevel);
            ChangeQuestsProgress(questList2, Quest.Progress.Available);
            foreach (Quest quest in questList2)
            {
                proposedQuests.Add(quest.essentials);
            }
        }


        public void ChangeLevel(int nextlvl, bool OpenAll = false)
        {

            // Without OpenAll, the current level's quests become Unavailable, the next level's
            // become Available, and the per-level count resets. With OpenAll, only CurrentLevel
            // changes. In both cases the level rises by exactly one, and the drama manager
            // regenerates proposals before OnLevelChanged fires.
            if (!OpenAll)
            {
                List<Quest> questList = new List<Quest>();
                questList = GetQuestsByLvl(CurrentLevel);
                ChangeQuestsProgress(questList, Quest.Progress.Unavailable);
                CurrentLevel += 1;
                questsDoneInLvL = 0;

                List<Quest> questList2 = new List<Quest>();
                questList2 = GetQuestsByLvl(CurrentLevel);
                ChangeQuestsProgress(questList2, Quest.Progress.Available);

                Debug.Log("Number of quests on level " + CurrentLevel + " is " + questList2.Count + " and they're " + (questList2.Count > 0 ? questList2[0].essentials.progress.ToString() : "none"));

            }
            else
            {

                CurrentLevel += 1;


            }

            Debug.Log("CHANGING LEVEL");

            // DramaManager.instance must exist at this point.
            DramaManager.instance.GenerateProposedQuests();
            SendOnLevelChangedEvent();


        }

        /// <summary>
        /// The same level step as ChangeLevel without OpenAll, but it neither regenerates proposals
        /// nor raises an event.
        /// </summary>
        public void JustChangeLvlForQuests(int nextlvl)
        {
            List<Quest> questList = new List<Quest>();
            questList = GetQuestsByLvl(CurrentLevel);
            ChangeQuestsProgress(questList, Quest.Progress.Unavailable);
            CurrentLevel += 1;
            questsDoneInLvL = 0;

            List<Quest> questList2 = new List<Quest>();
            questList2 = GetQuestsByLvl(CurrentLevel);
            ChangeQuestsProgress(questList2, Quest.Progress.Available);
        }

        //Info functions

        public bool IsQuestAvailable(int questID)
        {
            // These three checks index questCatalog directly, so questID must already be a valid
            // index.
            if (questCatalog[questID].essentials.progress == Quest.Progress.Available)
            {
                return true;
            }
            return false;
        }


        public bool IsQuestAccepted(int questID)
        {
            if (questCatalog[questID].essentials.progress == Quest.Progress.Accepted)
            {
                return true;
            }
            return false;
        }
        public bool IsQuestCompleted(int questID)
        {
            if (questCatalog[questID].essentials.progress == Quest.Progress.Completed)
            {
                return true;
            }
            return false;
        }

        public bool IsQuestProposed(int questID)
        {
            foreach (QuestEssentials q in proposedQuests)
            {
                if (q.id == questID)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsQuestProposedByString(string questName)
        {
            // Numeric text is checked as an ID; any other text is matched exactly, without
            // trimming, against proposed quest names.
            int questID = 0;
            bool isNumber = int.TryParse(questName, out questID);
            if (isNumber)
            {
                return IsQuestProposed(questID);
            }

            foreach (QuestEssentials q in proposedQuests)
            {
                if (q.name == questName)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsQuestExistent(int questID)
        {
            bool isExistent = true;
            if (questID < 0 || questID >= questCatalog.Count)
            {
                isExistent = false;
            }
            return isExistent;
        }

        public bool IsQuestExistentByString(string questName)
        {
          // Relies on GetEssentialsByString returning id -1 for an unknown name, which fails the
          // range check.
          return IsQuestExistent(GetEssentialsByString(questName).id);
        }

        public void ChangeQuestsProgress(List<Quest> QuestList, Quest.Progress progress)
        {
            foreach (Quest q in QuestList)
            {
                q.essentials.progress = progress;
            }
        }

        public List<QuestEssentials> GetEssentialsByProgress(Quest.Progress progress)
        {
            // Builds a new list on each call; the catalog itself is left unchanged.
            List<QuestEssentials> allEssentialsByProgress = new List<QuestEssentials>();

            foreach (Quest q in questCatalog)
            {
                if (q.essentials.progress == progress)
                {
                    allEssentialsByProgress.Add(q.essentials);
                }
            }

            return allEssentialsByProgress;
        }

        public List<QuestEssentials> GetAllEssentials()
        {
            List<QuestEssentials> allEssentials = new List<QuestEssentials>();

            foreach (Quest q in questCatalog)
            {
                allEssentials.Add(q.essentials);
            }

            return allEssentials;
        }

        public List<Quest> GetQuestsByLvl(int lvl)
        {
            List<Quest> list = new List<Quest>();

            foreach (Quest quest in questCatalog)
            {
                if (quest.essentials.level == lvl)
                {
                    // Indexing by essentials.id picks the same quest only because
                    // FillInStringCatalog set every id to its catalog index.
                    list.Add(questCatalog[quest.essentials.id]);
                }
            }

            return list;
        }

        public QuestEssentials GetQuestByID(int id)
        {
            foreach(Quest q in questCatalog)
            {
                if(q.essentials.id == id)
                {
                    return q.essentials;
                }
            }

            // An unknown id falls back to the first quest's essentials; with an empty catalog,
            // this index throws.
            return questCatalog[0].essentials;


        }

        public int GetQuestIDByString(string questName)
        {
            foreach(KeyValuePair<string,int> k in stringQuestCatalog)
            {
                // Names are trimmed here but not in GetEssentialsByString, so " Rescue" finds a
                // quest named "Rescue" only through this method.
                if(k.Key.Trim() == questName.Trim())
                {
                    return k.Value;
                }
            }

            Debug.LogError("ERROR in QuestManager: No Quest ID found for given string.");
            return -1;
        }

        public QuestEssentials GetEssentialsByString(string questName)
        {

            // Exact key lookup, so a name with extra spaces is not found.
            if (stringQuestCatalog.ContainsKey(questName))
            {
                int questID = stringQuestCatalog[questName];
                if (IsQuestExistent(questID))
                {
                    return questCatalog[questID].essentials;
                }
            }

            Debug.LogError("ERROR in QuestManager: No QuestEssentials found for given string.");
            // Returns a marker with id -1, which callers can test with IsQuestExistent.
            return NullQuestEssentials();
        }

        public QuestEssentials GetEssentials(int questID)
        {

            if (!IsQuestExistent(questID))
            {
                Debug.LogError("ERROR in QuestSystem: Quest " + questID + " does not exist");
                // A missing ID gives a newly constructed QuestEssentials rather than the -1 marker
                // used by GetEssentialsByString.
                return new QuestEssentials();
            }

            return questCatalog[questID].essentials;
        }

        QuestEssentials NullQuestEssentials()
        {
            return new QuestEssentials { id = -1 };
        }



    }
}
