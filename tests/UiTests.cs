/*
 * Checks UI pieces: the statue's hover colour, the Melvadex choice's text and hiding, and the quit
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests
{
    [Fact]
    public void TheStatueTurnsItsColourOnHoverAndBackWhenLeft()
    {
        using World world = new World();
        // The material is taken once, so both asserts read the one object the hover changes.
        Material material = World.Find<MeshRenderer>("Statue").materials[0];
        world.Type("hover Statue");
        Assert.Equal(new Color(1, 0, 0, 1), material.color);
        world.Type("unhover Statue");
        Assert.Equal(Color.white, material.color);
    }

    [Fact]
    public void TheMelvadexChoiceShowsItsTextAndHides()
    {
        using World world = new World();
        GameObject choice = GameObject.Find("MelvadexChoice");
        // SetText prints the choice's label through its text line.
        Assert.Contains("[Text] MelvadexChoiceText: Pick me", world.Type("send MelvadexChoice SetText \"Pick me\""));
        world.Type("send MelvadexChoice HideContent");
        Assert.False(choice.activeSelf);
        Assert.False(choice.GetComponent<Button>().interactable);

        // A hidden choice shows again: the coroutine can't start on its inactive object.
        choice.GetComponent<Melvadex.Choice>().ShowContent();
        // One frame lets ShowContent finish making the choice active and clickable again.
        world.Type("wait 1");
        Assert.True(choice.activeSelf && choice.GetComponent<Button>().interactable);
    }

    [Fact]
    public void TheQuitButtonEndsTheGame()
    {
        using World world = new World();
        world.Type("click QuitButton");
        // Apply returning false shows the game has ended.
        Assert.False(PlayMode.Apply("wait 1"));
    }
}
