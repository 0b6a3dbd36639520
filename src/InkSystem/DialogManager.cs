/*
 * Runs the game's ink dialogs through a single persistent instance. It keeps two Play wrappers,
 * one for the idle story from idleInkAssets and one for the active quest's story, and StartDialog
 * always prefers the quest story when one is loaded. ComputeInkDialog then steps the story as a
 * coroutine: it sends each line's tags to DialogExecutioner, shows the line in dialogBox, waits
 * for PassCharacterLine, lists choices in dialogChoiceGroup and waits for MakeChoice. Quest events
 * set flags that the coroutine polls, and Initialize must run before StartDialog because it
 * creates both Play objects.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace InkSystem {
	public class DialogManager : MonoBehaviour
	{
		public static DialogManager instance; //DialogManger instance. will be passed as a gameobject

		public TextAsset[] idleInkAssets; // arrays of idle ink files

		/// <summary>
		/// Marks that currentIdleIndex moved on a level change, so the new idle asset is signed in
		/// when the running dialog ends.
		/// </summary>
		private bool currentIdleChanged;
		private int currentIdleIndex;

		public Play idlePlay; //idle story is the one outside quests

		public Play questPlay;

		private Play currentPlay; // the one current being used, idle or quest

		/// <summary>
		/// These flags are set by UI callbacks and polled each frame by ComputeInkDialog, which
		/// waits on them with yield return null.
		/// </summary>
		private bool passLine; // true if passed line to next line
		private bool makeChoice; // true if a choice has beenr chosen
		private int choiceIndex; // the index of the choice made
		private bool endDialog; // is the dialog ended?


		public DialogBox dialogBox; // THe dialog that contains the sentences of the NPC
		public DialogChoiceGroup dialogChoiceGroup; // THe dialog that contains the choices to the player
		

		private DialogExecutioner dialogExecutioner;

		/// <summary>
		/// When set, the first choice of the next choice list is skipped, and the flag is then
		/// cleared.
		/// </summary>
		private bool ignoreNextChoice;

		public bool startDialogAutomatically;

		private bool isIdle; // is the story the idle? if false, its the quest story 

		/// <summary>
		/// ComputeInkDialog waits on this after a dialog ends, and only quest and level events or
		/// StartDialog change it.
		/// </summary>
		private bool nextDialog; // signal that the next dialog will start
		private bool signOffQuest; // signoff quest at the end of dialog
		private string resetString = "idle_manager"; //resetString for ink assets

		/// <summary>
		/// The first instance becomes the singleton and survives scene loads, and any later copy
		/// destroys its own gameObject.
		/// </summary>
		void Awake() {
			if (instance == null) {
				instance = this;

				dialogExecutioner = GetComponentInChildren<DialogExecutioner>();
				DontDestroyOnLoad (gameObject);
			} else {
				Destroy (gameObject);
			}
		}

		void OnEnable() {
			QuestSystem.QuestManager.OnLevelChanged += this.OnLevelChange;
			QuestSystem.QuestManager.OnQuestAccepted += this.OnQuestStart;
			QuestSystem.QuestManager.OnQuestCompleted += this.OnQuestComplete;
		}
		void OnDisable() {
			QuestSystem.QuestManager.OnLevelChanged -= this.OnLevelChange;
			QuestSystem.QuestManager.OnQuestAccepted -= this.OnQuestStart;
			QuestSystem.QuestManager.OnQuestCompleted -= this.OnQuestComplete;
		
		}

		/// <summary>
		/// Advances to the next idle asset and releases the finished dialog so that it can restart.
		/// </summary>
		void OnLevelChange()
		{
		
			currentIdleIndex += 1;
			currentIdleChanged = true;
			nextDialog = true;
		
		}


		void OnQuestComplete() {

			nextDialog = true;

		}

		/// <summary>
		/// Loads the new quest's ink and sets endDialog, so a running dialog stops at its next
		/// check and restarts, and StartDialog then picks the quest story because it is now loaded.
		/// </summary>
		void OnQuestStart()
		{
			Debug.Log ("QUEST STARTING");
			UpdateInkFile_Quest ();
			nextDialog = true;
			endDialog = true;
		}

		/// <summary>
		/// Only changes the index; the asset is loaded the next time an idle story is signed in, in
		/// Initialize or after a level change.
		/// </summary>
		public void ChangeIdle(int id)
		{
			currentIdleIndex = id; // changes the current Idle
		}

		

		void Start() {
		}

		/// <summary>
		/// Replaces both Play objects, which discards any saved idle state, then signs in the idle
		/// asset at currentIdleIndex.
		/// </summary>
		public void Initialize()
		{
			this.Clear();
		
			idlePlay = new Play();
			questPlay = new Play();

			SignInStory(idleInkAssets[currentIdleIndex], StoryType.Idle); //while there is no quest, signin idle story

			if(this.startDialogAutomatically) {

				this.StartDialog(null);

			}

		}

		void ChangeCurrentInkFile(TextAsset newInkFile)
		{
		}


	

		// Update the questInkFile with the active Quest's Entrypoint
		public void UpdateInkFile_Quest() {


			// The active quest ID indexes questCatalog directly, so the catalog must hold an entry
			// at that position.
			int activeQuestID = QuestSystem.QuestManager.instance.activeQuestID;

			// new ink file!
			TextAsset questDialog = QuestSystem.QuestManager.instance.questCatalog[activeQuestID].inkAsset;

			ChangeCurrentInkFile(questDialog);
			SignInStory(questDialog, StoryType.Quest);
		}

		private void SignInStory(TextAsset inkAsset, StoryType storyType = StoryType.Idle) {
			if (storyType == StoryType.Idle) {
				this.idlePlay.SignIn(inkAsset);
			} else if (storyType == StoryType.Quest) {
				this.questPlay.SignIn(inkAsset);
			}
		}

		private void SignOffStory(StoryType storyType) {
			if (storyType == StoryType.Idle) {
				this.idlePlay.SignOff();
			} else if (storyType == StoryType.Quest) {
				this.questPlay.SignOff();
			}
		}



		public void Clear() {
			
			this.dialogChoiceGroup.Clear();
			this.dialogBox.Clear();

		}

		/// <summary>
		/// The quest story wins whenever it is loaded; without it, an idle story must be loaded or
		/// the call logs an error and returns without pausing.
		/// </summary>
		public void StartDialog(string NPCname = null) {
			
			this.nextDialog = false;
			this.endDialog = false;

			Clear();

			if (this.questPlay.story != null) { // if a story is being played
				this.currentPlay = this.questPlay;
				this.isIdle = false;
				this.resetString = "Phase_manager";

			}else {
				if (this.idlePlay.story == null) {
					Debug.LogError("ERROR in DialogManager: there is NO idle story!");
					return;
				}
				this.currentPlay = this.idlePlay;
				this.isIdle = true;
				this.resetString = "idle_manager";
			}

			this.currentPlay.set_trigger (NPCname);
			// The NPC variable is written only when the ink story already holds a non-null NPC
			// value.
			if (this.currentPlay.story.variablesState ["NPC"] != null) {
				this.currentPlay.story.variablesState["NPC"] = NPCname;
				this.currentPlay.set_trigger (NPCname);
			}
		
			// The game stays paused until ReturnToGame calls Game.Play.
			Game.Pause(); //pauses the game

			StartCoroutine(ComputeInkDialog());
		
		
		
		}

		/// <summary>
		/// Only raises the flag; ComputeInkDialog stops before the next line is shown.
		/// </summary>
		public void EndDialog() {

			this.endDialog = true;

		}

		/// <summary>
		/// Clears the UI, drops currentPlay and resumes the game.
		/// </summary>
		public void ReturnToGame() {

			this.currentPlay = null;
			Clear();
			Game.Play();

		}

		public void ExecuteAction(string order) {
			dialogExecutioner.ExecuteAction(order);
		}


		public void PlaceActor(string parameters) {

			dialogExecutioner.PlaceActor(parameters);
		}

		/// <summary>
		/// Restores the saved state, then loops over lines until the story cannot continue or
		/// endDialog is set. Afterwards it saves or signs off the story, applies a pending idle
		/// change, waits for nextDialog and restarts through StartDialog only if at least one
		/// non-blank line was shown.
		/// </summary>
		public IEnumerator ComputeInkDialog() {

			string lastCharacter = string.Empty;


			// tries to load past dialog. if none, starts from the starting point
			currentPlay.Load();
			// Idle dialogs always restart at the "intro" path, while their saved variables carry
			// over from Load.
			if (isIdle) {
				currentPlay.story.ChoosePathString("intro");
			}

			int inputCount = 0;

			if (!currentPlay.story.canContinue) {
				Debug.Log("CANNOT CONTINUE");
			}
			while (currentPlay.story.canContinue && !endDialog) {

				this.passLine = false;

				string currentInput = currentPlay.story.Continue().Trim();  //continues the dialog

				List<string> currentOrders = currentPlay.story.currentTags; // get orders from the file 

				// Tags run before the line is shown, so an EndDialog tag hides the line it belongs
				// to.
				foreach (string order in currentOrders) { // executes orders
					ExecuteAction(order);
				}

				if (!endDialog) {
					if (!currentInput.IsBlank()) {
						inputCount++;
						CharacterLine currentCharacterLine;
						currentCharacterLine = default(CharacterLine);
				
						// Splits at the first ':' only, so "Ana: Hi: there" gives speaker "Ana"
						// and text " Hi: there"; a line without a colon gets a fixed speaker name.
						string[] characterLineDivision = currentInput.Split(new char[] {':'}, 2);
						if(characterLineDivision.Length > 1)
						{
							currentCharacterLine.character = characterLineDivision[0];
							lastCharacter = characterLineDivision[0];
							currentCharacterLine.text = characterLineDivision[1];
						}
						else
						{// idle story has no characters
							currentCharacterLine.character = "Rita";
							currentCharacterLine.text = characterLineDivision[0];
						}
				
						dialogBox.DisplayCharacterLine(currentCharacterLine);
				
						while(!passLine) {
							yield return null;
						}
					}

					// Choices are shown only when the story has stopped at them; a skipped choice
					// does not shift the others, because each button sends the ink index of its
					// choice.
					if (!currentPlay.story.canContinue && currentPlay.story.currentChoices.Count > 0) {
						this.makeChoice = false;
						dialogChoiceGroup.PositionToPlayer(); // place the choices

						for (int i = 0; i < currentPlay.story.currentChoices.Count; i++) {
							
							Ink.Runtime.Choice choice = currentPlay.story.currentChoices[i];

							if (this.ignoreNextChoice) {
								this.ignoreNextChoice = false;
								continue;
							}
							dialogChoiceGroup.InsertChoice(choice);
						}
						while (!makeChoice) {
							yield return null;
						}
						// Clamps out-of-range indexes: with 3 choices, 5 becomes 2 and -1 becomes
						// 0.
						if (choiceIndex < 0) {
							choiceIndex = 0;
						} else if (choiceIndex >= currentPlay.story.currentChoices.Count) {
							choiceIndex = currentPlay.story.currentChoices.Count - 1;
						}
						currentPlay.story.ChooseChoiceIndex(choiceIndex); //chooses the appropriate index
					}
				}

				// Steps at most one line per frame.
				yield return null;
			}

			// Idle progress is saved as JSON and the live state is reset, while the quest story is
			// discarded.
			if (isIdle) {
				currentPlay.Save ();
				currentPlay.story.ResetState();
			} else {
				//quest save is irrelevant. QuestManager have this responsability
				SignOffStory(StoryType.Quest);
			}
			if (this.currentIdleChanged) {
				SignInStory(idleInkAssets[currentIdleIndex], StoryType.Idle);
				currentIdleChanged = false;
			}

			// Holds the coroutine until a quest or level event, or a new StartDialog, sets
			// nextDialog.
			while (!this.nextDialog) {
				yield return null;
			}



			if (inputCount > 0) {
				StartDialog(null);
			}

			yield return null;
		}

		public void IgnoreNextChoice() {
			this.ignoreNextChoice = true;
		}

		public void PassCharacterLine() {
			passLine = true;
		}

		public void MakeChoice(int index) {
			this.choiceIndex = index;
			this.makeChoice = true;
			dialogChoiceGroup.Clear();
		}

		/// <summary>
		/// Looks up a scene object by name and falls back to the main camera's transform when none
		/// is found.
		/// </summary>
		public Transform GetCharacterTransform(string characterName) {
			GameObject go = GameObject.Find(characterName);
			if (go != null) {
				return go.transform;
			}
			return Camera.main.transform;
		}
	}


	
	/// <summary>
	/// Wraps one ink Story: SignIn builds it from a TextAsset, reads its global tags and binds the
	/// external functions the script calls, Save and Load keep its state as JSON in save, and
	/// SignOff discards everything.
	/// </summary>
	[Serializable]
	public class Play {

		public StorySave save;

		private int current_phase;
		/// <summary>
		/// True while no story is loaded, so SignOff clears only once.
		/// </summary>
		private bool cleared;
		private string dialog_trigger = string.Empty;

		private List<string> characters = new List<string>();
		private List<string> places = new List<string>();

		public Ink.Runtime.Story story { get; private set; }

		public Play() {
			this.cleared = true;
		}

		private void Clear() {
			this.story = null;
			this.save.name = string.Empty;
			this.save.json = string.Empty;
			this.characters.Clear();
			this.places.Clear();
			this.cleared = true;
		}

		/// <summary>
		/// Signs off first, which empties places and characters, so tags from an earlier story
		/// never mix with this one.
		/// </summary>
		public void SignIn(TextAsset inkAsset) {
			SignOff();

			this.save.name = inkAsset.name;


			Debug.Log ("Initiating new StoryPlay with name " + save.name);
			
			this.story = new Ink.Runtime.Story (inkAsset.text);

			ReadGlobalTagsFromStory ();

			Debug.Log ("In SignIn chracters count = " + characters.Count);

			this.cleared = false;
		}

		

		/// <summary>
		/// Tags are "Key:values": "PlaceActor:..." is placed right away, and "Placement:Hall, Ana,
		/// Ben" adds "Hall" to places and "Ana" and "Ben" to characters, while other keys are
		/// ignored. The external functions are bound afterwards, and the story needs them before it
		/// calls them.
		/// </summary>
		public void ReadGlobalTagsFromStory() {
			if (story.globalTags != null) {
				foreach (string globalTag in story.globalTags) {
					if (!globalTag.IsBlank ()) {
						string[] globalTags = globalTag.Split (':');
						if (globalTags.Length >= 2) {
							//deal with commands, quest, alignment, etc

							if (globalTags [0].Trim () == "PlaceActor") {
								string parameters = globalTags [1];
								DialogManager.instance.PlaceActor (parameters);
							} else {
								// deal with placements and characters
								string[] spaceCharacters = globalTags [1].Split (',');
								for (int i = 0; i < spaceCharacters.Length; i++) {
									spaceCharacters [i] = spaceCharacters [i].Trim ();
								}
							
								if (globalTags [0].Trim () == "Placement") {
									this.places.Add (spaceCharacters [0].Trim ());
									for (int i = 1; i < spaceCharacters.Length; i++) {
										this.characters.Add (spaceCharacters [i].Trim ());
									}
								}
							}
						}
					}
				}
			}

			story.BindExternalFunction("get_current_phase",() => {
				current_phase = QuestSystem.QuestManager.instance.GetCurrentFaseID();
				Debug.Log("Getting current phase: " + current_phase);
				return current_phase;
			});

			story.BindExternalFunction("get_current_scene",() => {
				string scene = FunctionsSystem.GameFunctions.instance.get_current_scene();
				Debug.Log("Getting current scene: " + scene);
				return scene;
			});

			// Logs the stored trigger and returns a fixed name.
			story.BindExternalFunction("check_trigger",() => { 

				Debug.Log("Dialog Trigger IS: " + dialog_trigger);
				

				return "Hugo";
			});

			// The integer chooses which alignment component GetAlignmentByInt returns.
			story.BindExternalFunction<int>("get_current_alignment",(int x) => { 
			
				
				float	alignment = FunctionsSystem.GameFunctions.instance.player_model.playerAligment.GetAlignmentByInt(x);

				return alignment;
			});


			story.BindExternalFunction<string>("check_if_quest_proposed",(string name) => { 

				bool proposed = QuestSystem.QuestManager.instance.IsQuestProposedByString(name.Trim());
				
				return proposed;
			});



		}

		public void set_trigger(string trigger) {
			this.dialog_trigger = trigger;
		}

		public void SignOff() {
			if (!this.cleared) {
				Clear (); // no need to save!
			}
		}

		public void Save() {
			this.save.json = story.state.ToJson();
		}

		/// <summary>
		/// A blank saved JSON leaves the story at its start.
		/// </summary>
		public void Load() {
			if (!save.json.IsBlank ()) { // loads if there is something
				    
				story.state.LoadJson (save.json);
			}
		}

		/// <summary>
		/// Returns the list itself, so changes made by a caller alter this Play.
		/// </summary>
		public List<string> GetCharacters() {
	
			return this.characters;
		}

		/// <summary>
		/// Each name is followed by ", ", so ["Ana","Ben"] gives "Ana, Ben, "; an empty list gives
		/// an empty string.
		/// </summary>
		public string GetAllCharactersInOneString() {
			string allCharacters = string.Empty;
			if(this.characters != null) {
				foreach(string character in this.characters) {
			
					allCharacters = allCharacters + character + ", ";		
				}
			}
			return allCharacters;
		}

		/// <summary>
		/// Compares names exactly, case and spaces included.
		/// </summary>
		public bool HasCharacter(string npc) {
			bool hasCharacter = false;
			foreach(string character in this.characters) {
				if(character == npc) {
					hasCharacter = true;
					break;
				}
					
			}
			return hasCharacter;
		}

		public List<string> GetPlaces() {
			
			return this.places;
		}

		public string GetAllPlacesInOneString() {
			string allPlaces = string.Empty;
			if(this.places != null) {
				foreach(string place in this.places) {
					
					allPlaces = allPlaces + place + ", ";		
				}
			}
			return allPlaces;
		}

		public bool HasPlace(string place) {
			bool hasPlace = false;
			foreach(string sameScenePlace in this.places) {
				if(sameScenePlace == place) {
					hasPlace = true;
					break;
				}
				
			}
			return hasPlace;
		}


	}


}
