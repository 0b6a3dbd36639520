using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public static class Serialization {

	// Serialize
	public static void Serialize<Object>(Object obj, string path) {
		string fullPath = Application.persistentDataPath + path;
		
		try {
			// creating the file in the computer
			using(FileStream fout = File.Create(fullPath)) {
				// run-time format that will write with the appropriate methods decided by the system
				// one method for each different type of object to save. this object will decide
				// which method to use to write on disk
				
				BinaryFormatter bf = new BinaryFormatter();
				
				// the binary formatter will write the stuff inside the file
				bf.Serialize(fout, obj);
			
			} // close file

		}
		
		catch (IOException e) {
			Debug.Log("ERROR while serializing object " + obj.GetType().Name + ": " + e.GetType().Name);

		}

		
	}

	
	// Deserialize
	public static Object Deserialize<Object>(string path) where Object : new() {

		Object newObject = CreateInstance<Object>();
		string fullPath = Application.persistentDataPath + path;
		
		// verify if path exists
		if(!File.Exists(fullPath)) {
			Debug.Log("ERROR in Deserialize: file path doesn't exist. Path: " + fullPath);
		}
		
		try {
			
			using(FileStream fin = File.Open(fullPath, FileMode.Open)) {

				
				BinaryFormatter bf = new BinaryFormatter();
				
				newObject = (Object) bf.Deserialize(fin);
			}
		}
		
		catch (IOException e) {
			Debug.Log("ERROR while deserializing object " + newObject.GetType().Name + ": " + e.GetType().Name);

		}
		
				
		return newObject;
	}
	
	// CreateInstance
	// Receives a type and use reflection to create a new generic type of it
	public static Object CreateInstance<Object>() where Object : new() {
		
		return (Object) System.Activator.CreateInstance(typeof(Object));

	}



}
