/*
 * Keeps four save slots in a static array and writes the whole array as one binary file in the
 * persistent data folder. Each method that creates, replaces or erases a slot also makes that
 * GameData the current one and rewrites the file.
 */
using UnityEngine;

public static class SaveLoad {
	public static GameData[] savedGames = new GameData[4];


	/// <summary>
	/// Replaces the slot at index with a new GameData that carries the index as its id.
	/// </summary>
	public static void CreateAndSave(int index){ // if already exists, it will overwrite it!
		GameData data = new GameData ();
		data.id = index;

		GameData.current = data;
	
		savedGames [index] = data;
		SaveGames ();
	}

	public static void SaveIndex(GameData g, int index){
		g.id = index;
		GameData.current = g;

		savedGames [index] = g;
		SaveGames();
	}



	public static void Erase(int index){
		GameData data = new GameData ();
		data.id = index;
	
		GameData.current = data;
	
		savedGames [index] = data;
		SaveGames ();
	}


	/// <summary>
	/// After the loop, GameData.current is the fresh data of the last slot.
	/// </summary>
	public static void EraseAll(){
		for (int i = 0; i < savedGames.Length; i++) {
			GameData data = new GameData ();
			data.id = i;

			GameData.current = data;

			savedGames [i] = data;
		}
		SaveGames ();
	}



	public static void SaveGames(){
		System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter ();
		
		System.IO.FileStream file = System.IO.File.Create (Application.persistentDataPath + "/savedGames.gd");
		bf.Serialize (file, SaveLoad.savedGames);
		file.Close ();
	}

	/// <summary>
	/// Replaces the whole array from the file; when no file exists, the array in memory stays as it
	/// is.
	/// </summary>
	public static void LoadGames(){
		if (System.IO.File.Exists (Application.persistentDataPath + "/savedGames.gd")) {
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter ();
			using System.IO.FileStream file = System.IO.File.Open (Application.persistentDataPath + "/savedGames.gd", System.IO.FileMode.Open);
			SaveLoad.savedGames = (GameData[])bf.Deserialize (file);
			file.Close ();
		}
	}
}
