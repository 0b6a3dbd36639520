/*
 * Shows one character line at a time: the speaker's name sets both header and avatar, and any
 * click on the box asks DialogManager's shared instance for the next line.
 */
using UnityEngine;
using UnityEngine.UI;

namespace InkSystem {
	[RequireComponent(typeof(Image)), RequireComponent(typeof(Button))]
	public class DialogBox : MonoBehaviour {

		public DialogHeader header;
		public DialogAvatar avatar;
		public Text text;
		private Button button;

		private void Awake() {
			this.button = GetComponent<Button>();
			this.button.onClick.AddListener(delegate { DialogManager.instance.PassCharacterLine(); });
		}

		public void DisplayCharacterLine(CharacterLine line) {
			this.header.SetCharacter(line.character);
			this.avatar.SetCharacter(line.character);
			this.text.text = line.text;
		}

		/// <summary>
		/// Blanks the header and the text but leaves the avatar as it was.
		/// </summary>
		public void Clear() {
			this.header.SetCharacter(string.Empty);
			this.text.text = string.Empty;
		}
	}
}
