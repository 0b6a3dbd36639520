/*
 * Asset type, created from the editor's Create menu as "Quest Data", that holds a quest's title,
 * essentials, Ink text asset and description.
 */
using UnityEngine;

namespace QuestSystem
{
    [CreateAssetMenu(fileName = "New Quest", menuName = "Quest Data")]
    public class QuestData : ScriptableObject
    {
        [Tooltip("Full Quest Title.")]
        public string title;
        [Header("Essential Information")]
        [Tooltip("Quest essentials")]
        public QuestEssentials essentials;
        [Header("Ink Text Asset")]
        public TextAsset inkAsset;
        [Tooltip("Quest Text")]
        public string questText = "Description";
    }
}
