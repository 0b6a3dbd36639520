/*
 * Contracts for UI parts that show or hide an image over an optional time, switch a button, or set
 * text.
 */
using UnityEngine.UI;

namespace Utils {
	public interface IDisplay {
		Image UIImage { get; set; }
		void ShowContent(float time = 0.0f);
		void HideContent(float time = 0.0f);
	}

	public interface IButton {
		Button UIButton { get; set; }
		void TurnButtonOn();
		void TurnButtonOff();
	}

	public interface IText {
		Text Content { get; set; }
		void SetText(string text);
		void EraseText();
	}
}
