/*
 * Drives one choice button: InsertChoice writes the choice text, wires a click to
 * DialogManager.MakeChoice with the ink choice index and shows the button, and Clear undoes all
 * three so the slot can be reused.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace InkSystem {
	[Serializable, RequireComponent(typeof(RectTransform)), RequireComponent(typeof(Image)), RequireComponent(typeof(Button))]
	public class DialogChoice : MonoBehaviour {

		private Button button;
		private Text text;

		private void Awake() {
			this.button = GetComponent<Button>();
			this.text = GetComponentInChildren<Text>();
		}

		public void InsertChoice(Ink.Runtime.Choice choice) {
			InsertText(choice.text);
			AddLinkListener (choice.index);
			Show();
		}

		public void Clear() {
			ClearLinksAndTexts();
			Hide();
		}

		private void AddLinkListener(int index) {
			this.button.onClick.AddListener(delegate { DialogManager.instance.MakeChoice(index); });
		}

		private void InsertText(string choiceText) {
			this.text.text = choiceText;
		}

		/// <summary>
		/// Removing the listeners matters because InsertChoice only adds them, so a reused button
		/// would otherwise also report older indexes.
		/// </summary>
		private void ClearLinksAndTexts() {
			this.button.onClick.RemoveAllListeners();
			this.text.text = string.Empty;
		}

		private void Hide() {
			this.gameObject.SetActive(false);
		}

		private void Show() {
			this.gameObject.SetActive(true);
		}
	}
}
