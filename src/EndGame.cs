/*
 * CloseApplication quits the built player through Application.Quit; the Unity editor ignores the
 * call.
 */
using UnityEngine;

public class EndGame : MonoBehaviour
{

    public EndGame()
    {

    }

    // Use this for initialization
    void Start () {
		
	}
	
	public void CloseApplication()
    {
        Application.Quit();
    }
}
