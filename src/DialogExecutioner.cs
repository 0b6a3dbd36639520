/*
 * Turns ink tag strings of the form "Name:parameters" into calls on methods of this object, and
 * those methods pass the values on to quests, alignment, scene, actor placement, doors and
 * interactions. DialogManager hands each tag to ExecuteAction, which finds the method by name at
 * run time through SendMessage or Invoke, so a tag name must match a method on this gameObject
 * exactly. Some methods call back into DialogManager to end the dialog or hide the next choice,
 * and Command feeds several orders through ExecuteAction in turn.
 */
using UnityEngine;
using InkSystem;

// Must be placed at the same gameObject as the DialogManager script
[RequireComponent(typeof(DialogManager))]
public class DialogExecutioner : MonoBehaviour {

	/// <summary>
	/// Set in Awake from the DialogManager that RequireComponent keeps on this same gameObject.
	/// </summary>
	private DialogManager dialogManager;
	private int actionCount;

	void Awake(){
		this.dialogManager = GetComponent<DialogManager> ();
	}


	
	public void ExecuteAction(string orders){
	
		if (orders.IsBlank()) {
			Debug.LogError("ERROR in DialogExecutioner: Orders are blank!");
			return;
		}

		string command = string.Empty;
		string parameters = string.Empty;

		// Only the first two parts are used, so "PlaceActor:Ana,Hall,2" gives command "PlaceActor"
		// with parameters "Ana,Hall,2", and any text after a second colon is dropped.
		string[] commandsAndParameters = orders.Split (':');
		// Tags with these names do nothing here; Placement tags, for example, are read as global
		// tags by Play when a story is signed in.
		if (commandsAndParameters[0] == "Characters" || commandsAndParameters[0] == "Placement" || commandsAndParameters[0] == "Alignment" || commandsAndParameters[0] == "Level" || commandsAndParameters[0] == "QuestName" || commandsAndParameters[0] == "QuestID") {
			return;
		}

		command = commandsAndParameters [0];
		if (commandsAndParameters.Length >= 2) { //the function has parameters
			
			parameters = commandsAndParameters [1];
		}

		this.actionCount++;

		// With parameters, SendMessage calls the method of that name with the string on the
		// components of this gameObject; without, Invoke schedules the parameterless method of
		// that name on this component with zero delay.
		if (!parameters.IsBlank ()) {
			gameObject.SendMessage(command, parameters);
		} else {
			this.Invoke (command, 0);
		}
	}

	public void Spawn(string info)
	{
	}


	public void Narration(string info){
		FunctionsSystem.GameFunctions.instance.changeColourBG(info.Trim());
	}

	/// <summary>
	/// Expects three comma-separated numbers, day, synth and night, such as "0.5, -1, 2"; if any of
	/// them fails to parse, nothing is changed.
	/// </summary>
	public void AlignmentChange(string info)
	{
		string[] align = info.Split(',');
		if(align.Length < 3) {
			Debug.LogError("ERROR in DialogExecutioner: Alignment string has less than 3 values");
			return;
		}
		float day = 0.0f;
		float synth = 0.0f;
		float night = 0.0f;

		bool success = float.TryParse(align[0].Trim(), out day);
		success = float.TryParse(align[1].Trim(), out synth) && success;
		success = float.TryParse(align[2].Trim(), out night) && success;
		if(!success) {
			Debug.LogError("ERROR in DialogExecutioner: Alignment value is not a number");
			return;
		}
		FunctionsSystem.GameFunctions.instance.ChangeAlignment(day, synth, night);
	}
	public void SetCurrentScene(string info)
	{
		Debug.Log("Setting current scene to: " + info);
		FunctionsSystem.GameFunctions.instance.SetCurrentScene(info.Trim());
	}

	/// <summary>
	/// Takes "actor,place" with an optional integer tween, so "Ana,Hall,2" places with tween 2,
	/// while a missing or non-numeric tween falls back to 0; actor and place are passed on
	/// untrimmed.
	/// </summary>
	public void PlaceActor(string info)
	{
		string[] parameters = info.Split(',');
		if(parameters.Length < 2) {
			Debug.LogError("ERROR in DialogExecutioner: PlaceActor needs an actor and a place");
			return;
		}
		string actor = parameters[0];
		string place = parameters[1];
		int tween = 0;

		if(parameters.Length >= 3)
		{
			bool success = int.TryParse(parameters[2].Trim(), out tween);
			if(success)
			{
				QuestSystem.CharacterPlacement.CharacterPlaceManager.instance.PlaceActor(actor, place, tween);
				return;
			} 
		}
		QuestSystem.CharacterPlacement.CharacterPlaceManager.instance.PlaceActor(actor, place, 0);
	}

	/// <summary>
	/// Expects "door,status" with an integer status, such as "Gate,1"; a status that does not parse
	/// is logged and the door is left unchanged.
	/// </summary>
	void change_door_status(string parameters){
		string[] parameter_array = parameters.Split (',');
		string door = parameter_array [0].Trim ();
		int status = 0;
		bool success = int.TryParse (parameter_array [1].Trim (), out status);
		if (!success) {
			Debug.LogError("No status for change door!");
			return;
		}
		DoorManager.ChangeDoor (door, status);
	}

	/// <summary>
	/// Each ';'-separated part goes back through ExecuteAction, and because the outer tag was
	/// already split on ':', only parts without a colon of their own arrive whole, as in
	/// "Command:CompleteFase;EndDialog".
	/// </summary>
	void Command(string commands) {

		string[] multipleCommands = commands.Split(';');
		foreach(string command in multipleCommands) {
			ExecuteAction(command.Trim());
		}

	}

	/// <summary>
	/// When the named quest is not proposed, the first choice of the next choice list DialogManager
	/// shows is left out.
	/// </summary>
	void CheckQuest(string quest){
		bool questActiveOrProposed = QuestSystem.QuestManager.instance.IsQuestProposedByString(quest);
		if (!questActiveOrProposed) {
			dialogManager.IgnoreNextChoice();
		}
	}

	/// <summary>
	/// A numeric parameter is taken as a quest ID, and anything else as a quest name.
	/// </summary>
	void StartQuest(string quest) {
		
		int questID = 0;
		if (int.TryParse (quest, out questID)) {
			QuestSystem.QuestManager.instance.AcceptQuest (questID);
		} else {
			QuestSystem.QuestManager.instance.AcceptQuestByString (quest);
		}
					
	}

	/// <summary>
	/// Sends a Collection interaction event, keyed by integer ID when the text parses as one and by
	/// the string otherwise.
	/// </summary>
	void GetObject(string objectToGet) {
		int objectID = 0;
		if (int.TryParse(objectToGet, out objectID)) {
			InteractionSystem.Interaction.SendInteractionEvent (InteractionSystem.Interaction.Type.Collection, objectID);
		} else {
			InteractionSystem.Interaction.SendInteractionEvent (InteractionSystem.Interaction.Type.Collection, objectToGet);
		}
	}
	/// <summary>
	/// Only raises DialogManager's end flag; the running dialog loop stops at its next check.
	/// </summary>
	void EndDialog() {

		dialogManager.EndDialog();

	}

	/// <summary>
	/// Adds to the player's alignment instead of setting it; a value that fails to parse is logged
	/// and passed on as 0, while the other two still apply.
	/// </summary>
	void AddToAlignment(string info) {
		
		string[] floatValues = info.Split(',');
		if(floatValues.Length < 3) {
			Debug.LogError("ERROR in DialogoExecutioner: Alignment string has less than 3 values");
			return;
		}

		float dayValue = 0;
		float synthValue = 0;
		float nightValue = 0;

		if(!float.TryParse(floatValues[0], out dayValue)) {
			Debug.LogError("ERROR in DialogoExecutioner: Alignment day value is not a number");
		}
		if(!float.TryParse(floatValues[1], out synthValue)) {
			Debug.LogError("ERROR in DialogoExecutioner: Alignment synth value is not a number");
		}
		if(!float.TryParse(floatValues[2], out nightValue)) {
			Debug.LogError("ERROR in DialogoExecutioner: Alignment night value is not a number");
		}

		DramaManager.instance.PlayerModelScript.UpdatePlayerAlignment(dayValue, synthValue, nightValue);
	}



	
	void Action(string actionToExecute) {
	}

	void CompleteFase() {
		
		QuestSystem.QuestManager.instance.CompleteFase();

	}

	void CompleteQuest() {

		QuestSystem.QuestManager.instance.CompleteQuest();

	}

	/// <summary>
	/// Works the same way as GetObject but sends a Conversation interaction event.
	/// </summary>
	void Conversation(string objectInfo) {
		int conversationID = 0;
		if (int.TryParse(objectInfo, out conversationID)) {
			InteractionSystem.Interaction.SendInteractionEvent (InteractionSystem.Interaction.Type.Conversation, conversationID);
		} else {
			InteractionSystem.Interaction.SendInteractionEvent (InteractionSystem.Interaction.Type.Conversation, objectInfo);
		}
	}
}
