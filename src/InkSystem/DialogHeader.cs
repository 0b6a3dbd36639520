/*
 * Displays the current speaker's name in the Text on this object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace InkSystem {
	[RequireComponent(typeof(Text))]
	public class DialogHeader : MonoBehaviour {

		Text characterName;

		void Awake () {
			this.characterName = GetComponent<Text> ();
		}

		public void SetCharacter(string name) {
			this.characterName.text = name;
		}

	}
}
