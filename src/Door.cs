/*
 * A door NPC that reads its open or closed state from DoorManager by GameObject name. Pressing
 * Talk on a closed door runs the inherited Talk; on an open door it asks GameFunctions to use the
 * door.
 */
using UnityEngine;
using FunctionsSystem;

public class Door : NPCBehaviour {

  public enum Status {Closed, Open};

  Status doorStatus;


  public override void Start() {
    base.Start();
    GetCurrentDoorValue();
  }

  public override void NPCInteraction() {
    
    if( Input.GetButtonDown("Talk") ){
      
      if(doorStatus == Status.Closed){
        Talk();
      }
      else{
        DoorInteract();
      }
    }
  }

  /// <summary>
  /// The GameObject name must match a DoorManager key; an unknown name yields Closed.
  /// </summary>
  public void GetCurrentDoorValue() {
    doorStatus = DoorManager.GetDoorValue(this.gameObject.name);
    Debug.Log("Current door " + this.gameObject.name + " value is: " + doorStatus );
  }

  void DoorInteract() {
    Debug.Log("Opening door");
    string doorName = this.gameObject.name;

    FunctionsSystem.GameFunctions.instance.UseDoor(doorName);
  }

}
