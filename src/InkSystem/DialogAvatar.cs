/*
 * Shows the portrait for a speaker by looking up the speaker's name in the avatars array set in
 * the inspector and putting the matching sprite on this object's Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace InkSystem
{
    [RequireComponent(typeof(Image))]
    public class DialogAvatar : MonoBehaviour
    {
        Image image;
        public Avatar[] avatars;
        // Use this for initialization
        void Awake()
        {
            image = GetComponent<Image>();

        }

        public void SetCharacter(string name)
        {
            image.sprite = GetCharacterSprite(name);
        }

        /// <summary>
        /// Returns null for an empty array; otherwise the first entry is the fallback, replaced by
        /// the first entry whose trimmed name equals the trimmed argument.
        /// </summary>
        Sprite GetCharacterSprite(string name)
        {
            if (avatars.Length == 0)
                return null;

            Sprite sprite = avatars[0].sprite; // default sprite is the first one

            if (!name.IsBlank())
            {
                for (int i = 0; i < avatars.Length; i++)
                {
                    if(avatars[i].name.Trim() == name.Trim())
                    {
                        sprite = avatars[i].sprite;
                        break;
                    }
                }
            }

            return sprite;
        }
    }
}
