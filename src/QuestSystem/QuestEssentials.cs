/*
 * Serializable core record of one quest, including where it stands and its current phase.
 */
namespace QuestSystem
{
    [System.Serializable]
    public struct QuestEssentials
    {
        public int id;
        public string name;
        public int level;
        public Quest.Progress progress;
        public Alignment aligment;
        public int currentFaseID;
    }
}
