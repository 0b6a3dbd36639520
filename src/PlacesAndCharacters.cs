/*
 * Holds enumerations of NPC and place names and an inspector list of character objects; none of
 * its members has behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlacesAndCharacters : MonoBehaviour
{

    public enum NPCs
    {
        Hugo,
        Amelia,
        Joana,
        Victor,
        Alex,
        Gina,
        Giorgio,
        Ocean
    };

    public enum Places
    {
        Pools,
        CentralPlaza,
        ObservationDeck,
        Cabin
    };

    public List<GameObject> Characters = new List<GameObject>();


    public struct NPCPlaces
    {
        private GameObject NPC;
        private string Place;
    };

}
