/*
 * Serializable save-slot record, with current as one static instance shared by all code. The
 * constructor marks the slot as empty: id −1, isCreated false, placeholder name, date and hour,
 * scene 1, no active quest (−1) and an empty completed list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameData
{
    //SINGLETON - to access all the variables from anything. STATIC
    public static GameData current;

    // Player Id / to know if its existant or not 
    public int id;  //-1 by default / to know its empty
    public bool isCreated;  //false by default

    // Profile info
    public string savedName;
    public string savedDate;
    public string savedHour;

    //Game info (when saves our progress)
    public int currentSceneID;
    public int activeQuestID;
    public List<int> completedQuests;

    public GameData()
    {
        id = -1;
        isCreated = false;
        savedName = "New Profile";
        savedDate = "--/--/--";
        savedHour = "--:--";
        currentSceneID = 1;
        activeQuestID = -1;
        completedQuests = new List<int>();
    }
}
