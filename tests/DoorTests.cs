/*
 * Doors between scenes, plus the movement helpers that the combat and item tests reuse. Run holds
 * a key frame by frame until the player crosses a given x. GoToObservationDeck uses Run to reach
 * the plaza's door and then presses Talk to pass through it. The tests check that an open door
 * loads its destination, that a closed one starts a dialog and pauses, and that a door opened by
 * dialog stays open after a scene change.
 */
using System;
using FunctionsSystem;
using QuestSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DoorTests
{
    /// <summary>"Player" runs with the key held until it passes x, 300 frames at most (it runs with
    /// OL's arrows too); returns what was printed.</summary>
    internal static string Run(World world, string key, float x)
    {
        Transform player = GameObject.Find("Player").transform;
        // side is the sign of the player's offset from x; the loop ends when that sign changes.
        // For example, from x = 0 toward -13.9 the side is +1, and running stops once the position
        // is at or left of -13.9.
        int side = Math.Sign(player.position.x - x);
        string printed = world.Type("hold " + key);
        for (int frame = 0; frame < 300 && Math.Sign(player.position.x - x) == side; frame++)
        {
            // Output from every frame is kept, so messages printed during the run, such as
            // "Inventory Full!", reach the caller.
            printed += world.Type("wait 1");
        }
        return printed + world.Type("release " + key);
    }

    /// <summary>"Player" runs into the CentralPlaza_ObservationDeck door and uses it.</summary>
    internal static void GoToObservationDeck(World world)
    {
        Run(world, "A", -13.9f);
        world.Type("button Talk", "wait 1");
    }

    [Fact]
    public void AnOpenDoorLeadsToItsDestinationAndAClosedOneTalks()
    {
        using World world = new World();
        GoToObservationDeck(world);
        Assert.Equal("ObservationDeck", SceneManager.GetActiveScene().name);
        Assert.Equal("ObservationDeck", GameFunctions.instance.get_current_scene());

        // Running right to x = -6 brings the player to the closed door; Talk then opens a dialog
        // and pauses instead of loading a scene.
        Run(world, "D", -6);
        string talk = world.Type("button Talk", "wait 1");
        Assert.Contains("[Text] DialogText:  Hello, I am Hugo.", talk);
        Assert.True(Game.isPaused);
        Assert.Equal("ObservationDeck", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OpenTheDeckOpensTheDeckDoorByDialogAndItStaysOpenInTheNextScene()
    {
        using World world = new World();
        world.TalkToHugo();
        world.PassLines(4);
        world.Type("click Choice2", "wait 2");
        world.PassLines(1);
        // The door state is read through the type's dictionary, not a scene object, so it outlives
        // the scene loads that follow.
        Assert.Equal(1, DoorManager.doorStates["ObservationDeck_Pools"]);

        world.PassLines(1);
        QuestEssentials openTheDeck = QuestManager.instance.questCatalog[2].essentials;
        // The quest at index 2 of the catalog finishes on its phase 1.
        Assert.Equal(1, openTheDeck.currentFaseID);
        Assert.Equal(Quest.Progress.Completed, openTheDeck.progress);

        // The dialog is closed before walking back through the plaza door to the now open deck
        // door.
        world.Type("click Close");
        GoToObservationDeck(world);
        Run(world, "D", -6);
        world.Type("button Talk", "wait 1");
        Assert.Equal("Pools", SceneManager.GetActiveScene().name);
    }
}
