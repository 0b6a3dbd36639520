/*
 * Holds a pool of DialogChoice slots that are filled in order as ink offers choices and emptied
 * together by Clear, which also resets the fill index. When positionToCharacter is set, the group
 * can move itself over a character on the dialog canvas.
 */
using UnityEngine;

namespace InkSystem {
	[RequireComponent(typeof(RectTransform))]
	public class DialogChoiceGroup : MonoBehaviour, CharacterCanvasOriented {

		public Transform player;
		private RectTransform rect;
		private RectTransform canvasRect;
		public DialogChoice[] choices;
		private int currentChoiceIndex;
		public bool positionToCharacter;
		
		/// <summary>
		/// Converts the character's world position to a point on the dialog canvas and moves this
		/// rect there; does nothing when positionToCharacter is off.
		/// </summary>
		public void PositionToCharacter(Transform character) {
			if (!positionToCharacter) {
				return;
			}
		
			var positionOnWorld = character.GetPositionWithSpriteOffset(Vector2.zero);
			var positionOnScreen = canvasRect.WorldToScreenRectTransformPoint(positionOnWorld);
			rect.SetPosition(positionOnScreen);
		}

		public RectTransform Rect {
			get {
				return rect;
			}
		}

		public RectTransform CanvasRect {
			get {
				return canvasRect;
			}
		}

		private void Awake() {
			this.rect = GetComponent<RectTransform>();
			// Reads the DialogManager singleton, so DialogManager's Awake must already have run.
			this.canvasRect = DialogManager.instance.GetComponent<RectTransform>();
		}
			
		public void PositionToPlayer() {
			PositionToCharacter(player);
		}

		public void InsertChoice(Ink.Runtime.Choice choice) {
			// Choices beyond the number of slots are logged and not shown; with 3 slots, a fourth
			// choice is dropped.
			if (this.currentChoiceIndex >= this.choices.Length) {
				Debug.LogError("ERROR in DialogChoiceGroup: number of links surpassed array size!");
				return;
			}
			choices[currentChoiceIndex].InsertChoice(choice);
			this.currentChoiceIndex++;
		}

		public void Clear() {
			ClearChoices();
			this.currentChoiceIndex = 0;
		}

		private void ClearChoices() {
			foreach(DialogChoice choice in this.choices) {
				choice.Clear();
			}
		}
	}
}
