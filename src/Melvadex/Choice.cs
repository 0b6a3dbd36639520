/*
 * A menu choice element that caches its Image, Button and child Text in Start. It shows or hides
 * itself by toggling its GameObject together with the button's interactability, and it sets its
 * label text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace Melvadex{
	[System.Serializable]
	[RequireComponent(typeof(Image))]
	[RequireComponent(typeof(Button))]
	public class Choice : UIMonoBehaviour, IDisplay, IButton, IText {
    public Image UIImage{get;set;}

		private void Start(){
			UIImage = GetComponent<Image>();
			UIButton = GetComponent<Button>();
			Content = GetComponentInChildren<Text>();
		}

		/// <summary>
		/// Activates the object before starting the coroutine, because Unity cannot start a
		/// coroutine on an inactive GameObject. The fade routines switch state at once.
		/// </summary>
		public void ShowContent(float time = 0.0f){
			gameObject.SetActive(true);
			StartCoroutine(FadeIn(time));
		}

		public void HideContent(float time = 0.0f){
			StartCoroutine(FadeOut(time));
		}

		private IEnumerator FadeIn(float time){
			EnableDisplay();
			yield return null;
		}

		private IEnumerator FadeOut(float time){
			DisableDisplay();
			yield return null;
		}

		private void EnableDisplay(){
			gameObject.SetActive(true);
			TurnButtonOn();
		}

		private void DisableDisplay(){
			TurnButtonOff();
			gameObject.SetActive(false);
		}

    public Button UIButton{get; set;}

		public void TurnButtonOn(){
			UIButton.interactable = true;
		}

		public void TurnButtonOff(){
			UIButton.interactable = false;
		}

    public Text Content{get; set;}
		
		/// <summary>
		/// Content is assigned in Start, so these text calls need Start to have run first.
		/// </summary>
		public void SetText(string text){
			Content.text = text;
		}

		public void EraseText(){
			Content.text = string.Empty;
		}
	}
}
