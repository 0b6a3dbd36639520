/*
 * Swaps the Image sprite to match the scene name sent by GameFunctions.OnSceneChange, and
 * subscribes only while enabled so a disabled object gets no updates.
 */
using FunctionsSystem;
using UnityEngine;
using UnityEngine.UI;

namespace InkSystem
{
    [RequireComponent(typeof(Image))]
    public class DialogBackground : MonoBehaviour
    {
        Image image;
        public Avatar[] avatars;
        // Use this for initialization
        void Awake()
        {
            image = GetComponent<Image>();
        }

        void OnEnable()
        {
            GameFunctions.OnSceneChange += ChangeBackground;
        }

        void OnDisable()
        {
            GameFunctions.OnSceneChange -= ChangeBackground;
        }

        void ChangeBackground(string scene)
        {
            image.sprite = GetBackgroundSprite(scene);
        }

        /// <summary>
        /// Names must match exactly and untrimmed, and the loop does not stop at a match, so the
        /// last matching entry wins; with no match the first entry is used.
        /// </summary>
        Sprite GetBackgroundSprite(string background)
        {
            if (avatars.Length == 0)
                return null;

            Sprite sprite = avatars[0].sprite; // default sprite is the first one

            for (int i = 0; i < avatars.Length; i++)
            {
                if(avatars[i].name.Equals(background))
                {
                    sprite = avatars[i].sprite;
                }
            }

            return sprite;
        }
    }
}
