/*
 * Combat between the player and an NPC on ObservationDeck. A shared helper reaches the NPC and
 * lands three shots, and the two tests then check the NPC's return fire and the two endings. In
 * one, further shots destroy the NPC while the player lives. In the other, waiting lets the NPC's
 * shots end the game.
 */
using UnityEngine;
using Xunit;

public class CombatTests
{
    /// <summary>"Player" goes to ObservationDeck and walks left, past the key, into Julio's range, then fires 3 shots.</summary>
    static void ShootJulioThrice(World world)
    {
        DoorTests.GoToObservationDeck(world);
        // Running left to x = -22.8 passes the key pickup and brings the player into the NPC's
        // range, which the next assert checks through isInteracting.
        DoorTests.Run(world, "A", -22.8f);
        NPCBehaviour julio = World.Find<NPCBehaviour>("Julio(Clone)");
        Assert.True(julio.isInteracting);
        // LeftShift is held 24 frames to fire, then 12 more frames let the shots land; three hits
        // take npcLife to 15.
        world.Type("hold LeftShift", "wait 24", "release LeftShift", "wait 12");
        Assert.Equal(3, julio.hasBeenAttacked);
        Assert.Equal(15, julio.npcLife);
    }

    [Fact]
    public void AfterThreeHitsJulioShootsBackAndMoreHitsDestroyHim()
    {
        using World world = new World();
        ShootJulioThrice(world);
        CharacterMovement player = World.Find<CharacterMovement>("Player");
        // Within 30 frames after the third hit the NPC has fired back, so the player's life is
        // below 30.
        world.Type("wait 30");
        Assert.True(player.life < 30);

        world.Type("hold LeftShift", "wait 100", "release LeftShift");
        Assert.Null(GameObject.Find("Julio(Clone)"));
        Assert.True(player.life > 0);
    }

    [Fact]
    public void JuliosShotsTakeThePlayersLifeUntilGameOver()
    {
        using World world = new World();
        ShootJulioThrice(world);
        // Without shooting back, 300 frames of the NPC's fire print "Game Over" and the Player
        // object is gone.
        Assert.Contains("Game Over", world.Type("wait 300"));
        Assert.Null(GameObject.Find("Player"));
    }
}
