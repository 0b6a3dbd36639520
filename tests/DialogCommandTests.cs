/*
 * Dialog actions, reached both through choices in the opening dialog and by sending commands to
 * the "DIALOG CANVAS" object from the console. The first test follows one conversation through its
 * narration, scene sprite, hidden choice, alignment changes and a forced EndDialog. The second
 * places an actor by command and checks when it is spawned.
 */
using System.Linq;
using FunctionsSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogCommandTests
{
    [Fact]
    public void JustChatNarratesSetsTheSceneHidesTheUnproposedChoiceChangesTheAlignmentAndEndDialogCutsIt()
    {
        using World world = new World();
        world.TalkToHugo();
        Image background = World.Find<Image>("DialogBackground");
        // Color32 channels are bytes, so the cast compares against (148/255, 183/255, 251/255, 1).
        Assert.Equal((Color)new Color32(148, 183, 251, 255), background.color);
        Assert.Contains("[Text] DialogText:  You are in CentralPlaza talking to Hugo.", world.PassLines(1));
        world.PassLines(3);

        // Choice3 leads to the line that sets the scene, after which the background shows the
        // CentralPlaza sprite.
        world.Type("click Choice3", "wait 2");
        Assert.Equal("CentralPlazaSprite", background.sprite.name);
        string chat = world.PassLines(2);
        Assert.Contains("[Text] Choice0Text: I love the day", chat);
        Assert.DoesNotContain("night swim", chat);

        PlayerModel player = GameFunctions.instance.player_model;
        world.Type("click Choice0", "wait 2");
        // This choice adds 1 to the first of the three alignment values only.
        Assert.Equal(new[] { 1f, 0f, 0f }, player.playerAligment.typeValues);

        world.PassLines(2);
        world.Type("click Choice3", "wait 2");
        world.PassLines(2);
        world.Type("click Choice0", "wait 2");
        // The second pass through the same choices raises the second value, yet
        // alignmentModifications reads 1.
        Assert.True(player.playerAligment.typeValues[1] > 0);
        Assert.Equal(1, player.alignmentModifications);

        // EndDialog is run by console instead of by a choice, and the following lines no longer
        // reach the "What will you do?" prompt.
        world.Type("send \"DIALOG CANVAS\" ExecuteAction EndDialog");
        Assert.DoesNotContain("What will you do?", world.PassLines(2));
    }

    [Fact]
    public void APlaceActorTagMovesTheActorAndSpawnsItWhenItsPlaceIsTheCurrentScene()
    {
        using World world = new World();
        // Pools is not the loaded scene, so only the recorded placement changes and no clone
        // appears.
        world.Type("send \"DIALOG CANVAS\" PlaceActor Julio,Pools,0");
        Assert.Equal("Pools", QuestSystem.CharacterPlacement.CharacterPlaceManager.instance.GetActorPlacement("Julio"));
        Assert.Null(GameObject.Find("Julio(Clone)"));

        // CentralPlaza is the scene loaded at start, so placing the actor there spawns its clone
        // at once at (-24, 0.5, 0).
        world.Type("send \"DIALOG CANVAS\" PlaceActor Julio,CentralPlaza,1");
        Assert.Equal(new Vector3(-24, 0.5f, 0), GameObject.Find("Julio(Clone)").transform.position);
    }
}
