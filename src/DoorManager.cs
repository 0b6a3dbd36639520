/*
 * A static table of door states keyed by door GameObject name. States are ints that cast to
 * Door.Status (0 Closed, 1 Open). It offers a call to read a state and a call to change one, which
 * also refreshes the matching door in the scene.
 */
using System.Collections.Generic;
using UnityEngine;


public class DoorManager {
  public static Dictionary<string,int> doorStates = new Dictionary<string, int> { {"CentralPlaza_ObservationDeck", 1},
                                                                                      {"CentralPlaza_Pools", 1},
                                                                                      {"ObservationDeck_CentralPlaza", 1},
                                                                                      {"ObservationDeck_Pools", 0},
                                                                                      {"Pools_ObservationDeck", 1},
                                                                                      {"Pools_CentralPlaza",1} };
  /// <summary>
  /// An unknown name is logged and then still written, which adds it as a new key. If a scene
  /// object with that name is found, its Door rereads the state so its behaviour follows the
  /// change.
  /// </summary>
  public static void ChangeDoor(string doorName, int value) {
    if(!doorStates.ContainsKey(doorName)){
      Debug.LogError("ERROR in DoorStates: doorName doesn't exist in dictionary");
    }

    doorStates[doorName] = value;

    GameObject foundDoor = GameObject.Find(doorName);
    if(foundDoor!=null) {
      foundDoor.GetComponent<Door>().GetCurrentDoorValue();
    }

  }

  /// <summary>
  /// Unknown names are logged and treated as Closed.
  /// </summary>
  public static Door.Status GetDoorValue(string doorName){
    if(!doorStates.ContainsKey(doorName)){
      Debug.LogError("ERROR in DoorStates: doorName doesn't exist in dictionary");
      return Door.Status.Closed;
    }

    return (Door.Status)doorStates[doorName];
  }

}
