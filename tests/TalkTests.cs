/*
 * A talk with Hugo pauses the game, a choice ends it, Close resumes play, and the idle story keeps
 * its state between talks.
 */
using UnityEngine;
using Xunit;

public class TalkTests
{
    [Fact]
    public void TalkingToHugoPlaysTheIdleStoryAndTheCloseButtonReturnsToTheGame()
    {
        using World world = new World();
        string talk = world.TalkToHugo();
        Assert.Contains("[Text] DialogHeader: Hugo", talk);
        Assert.Contains("[Text] DialogText:  Hello, I am Hugo.", talk);
        Assert.True(Game.isPaused);

        // Four clicks pass the greeting to the choice prompt.
        string lines = world.PassLines(4);
        Assert.Contains("What will you do?", lines);
        Assert.Contains("[Text] Choice0Text: Find the key", lines);

        // Choice4 ends the talk; after one more line, Close unpauses and holding RightArrow moves
        // OL right again.
        Assert.Contains("See you later.", world.Type("click Choice4", "wait 1"));
        world.PassLines(1);
        world.Type("click Close");
        Assert.False(Game.isPaused);
        float x = GameObject.Find("OL").transform.position.x;
        world.Type("hold RightArrow", "wait 10", "release RightArrow");
        Assert.True(GameObject.Find("OL").transform.position.x > x);

        // The idle story's state was saved: the second talk knows the first.
        Assert.Contains("[Text] DialogText:  Back again?", world.Type("press E 3"));

        // A line's text keeps what follows a second colon.
        InkSystem.DialogManager.instance.idlePlay.SignIn(new TextAsset("=== intro ===\nHugo: Note: the pools open at 10:30.\n-> END"));
        // Three clicks finish the signed-in story before closing, so the next press of E plays it.
        world.PassLines(3);
        world.Type("click Close");
        Assert.Contains("[Text] DialogText:  Note: the pools open at 10:30.", world.Type("press E 3"));
    }
}
