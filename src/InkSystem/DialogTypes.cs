/*
 * Plain data for the dialog code: a spoken line, the story kind, a named JSON save, a named avatar
 * sprite, and UI placed beside a character.
 */
using System;
using UnityEngine;

namespace InkSystem {
	public struct CharacterLine {
		public string character;
		public string text;
	}

	public enum StoryType { Idle, Quest }

	[Serializable]
	public struct StorySave {
		public string name;
		public string json;
	}

	[Serializable]
	public class Avatar {
		public string name;
		public Sprite sprite;
	}

	public interface CharacterCanvasOriented {
		void PositionToCharacter(Transform character);
		RectTransform Rect { get; }
		RectTransform CanvasRect { get; }
	}
}
