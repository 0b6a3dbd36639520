/*
 * Drives the scene through World.Type scripts of key holds, presses and frame waits, then checks
 * the characters' positions, rigid-body velocities, ground flags, Spine animation state and
 * camera. Each test opens its own World in a using block, so the scene is disposed when it ends.
 * The transforms and components fetched by name are live objects, and they are read again after
 * each script runs.
 */
using Spine.Unity;
using UnityEngine;
using Xunit;

public class MovementTests
{
    [Fact]
    public void OLWalksJumpsAndLooksUpAndDownWithItsSpineAnimationFollowing()
    {
        using World world = new World();
        Transform ol = GameObject.Find("OL").transform;
        SkeletonAnimationMulti spine = World.Find<SkeletonAnimationMulti>("OL");

        // Ten held frames are enough to reach full walking speed, so the velocity is checked as
        // exactly 2, not just as positive.
        world.Type("hold RightArrow", "wait 10");
        Assert.True(ol.position.x > 0.3f);
        Assert.Equal(2, World.Find<Rigidbody2D>("OL").velocity.x);
        Assert.Equal("walk", spine.AnimationName);

        // Tapping left for two frames turns OL round. FlipX stays set once the key is up, and the
        // animation drops back to idle.
        world.Type("release RightArrow", "hold LeftArrow", "wait 2", "release LeftArrow", "wait 2");
        Assert.Equal("idle", spine.AnimationName);
        Assert.True(spine.FlipX);

        world.Type("press Space", "wait 5");
        Assert.True(ol.position.y > 0.7f);
        Assert.Equal(CharacterAction.Jump, World.Find<Actor>("OL").CurrentAction);
        // The jump animation plays once instead of looping, unlike walk and idle.
        Assert.False(spine.Loop);
        world.Type("wait 100");
        Assert.True(World.Find<Actor>("OL").grounded);
        // After landing OL rests at y 0.5, checked to 2 decimals. It is put back at that height
        // before walking off the edge below.
        Assert.Equal(0.5f, ol.position.y, 2);

        // Each Type call returns what was logged while it ran, so the look messages are searched
        // for in that text.
        Assert.Contains("Looking up", world.Type("press UpArrow 55"));
        Assert.Contains("Looking down", world.Type("press DownArrow 55"));

        // Walking off the floor's end (x = 30), OL falls.
        ol.position = new Vector3(29, 0.5f, 0);
        // Fifty held frames carry OL past x 30. The 20 frames after release let the fall take it
        // below y -1.
        world.Type("hold RightArrow", "wait 50", "release RightArrow", "wait 20");
        Assert.False(World.Find<Actor>("OL").grounded);
        Assert.True(ol.position.y < -1);
    }

    [Fact]
    public void PlayerRunsIntoTheDoorsRangeJumpsDoubleJumpsOnceAndLands()
    {
        using World world = new World();
        CharacterMovement movement = World.Find<CharacterMovement>("Player");
        Rigidbody2D body = World.Find<Rigidbody2D>("Player");

        // Holding A walks the player left at a steady -4 while it stays on the ground.
        world.Type("hold A", "wait 10");
        Assert.Equal(-4, body.velocity.x);
        Assert.True(World.Field<bool>(movement, "grounded"));
        // After 48 frames in all, the player is inside the door's range. The door then flags
        // isInteracting, and the movement script keeps the door's name.
        world.Type("wait 38", "release A");
        Assert.True(World.Find<Door>("CentralPlaza_ObservationDeck").isInteracting);
        Assert.Equal("CentralPlaza_ObservationDeck", World.Field<string>(movement, "npcNameOnInteraction"));

        // UpArrow is this character's jump key: five frames after the press the player is
        // airborne.
        world.Type("press UpArrow", "wait 5");
        Assert.False(World.Field<bool>(movement, "grounded"));
        float vy = body.velocity.y;
        // A second press in the air adds more than 3 to the vertical speed. A third press leaves
        // the speed falling, so only one double jump is allowed per time in the air.
        world.Type("press UpArrow");
        Assert.True(body.velocity.y > vy + 3);
        vy = body.velocity.y;
        world.Type("press UpArrow");
        Assert.True(body.velocity.y < vy);

        world.Type("wait 100");
        Assert.True(World.Field<bool>(movement, "grounded"));
        Assert.Equal(0.5f, GameObject.Find("Player").transform.position.y, 2);
    }

    [Fact]
    public void RitaMovesWithWasdAndTheArrowsInPools()
    {
        using World world = new World();
        // Rita is reached through the door run and a Talk button press before her transform is
        // read.
        DoorTests.Run(world, "D", -6);
        world.Type("button Talk", "wait 1");
        Transform rita = GameObject.Find("Rita").transform;
        Vector3 start = rita.position;

        // W moves her straight up and leaves x exactly unchanged. The arrow keys move her as well,
        // so both key sets steer her.
        world.Type("hold W", "wait 10", "release W");
        Assert.True(rita.position.y > start.y + 0.3f);
        Assert.Equal(start.x, rita.position.x);

        world.Type("hold LeftArrow", "wait 10", "release LeftArrow");
        Assert.True(rita.position.x < start.x - 0.3f);
    }

    [Fact]
    public void TheCameraFollowsItsPlayer()
    {
        using World world = new World();
        // Forty held frames and then 60 settling frames give the camera time to catch up before
        // the positions are compared.
        world.Type("hold RightArrow", "wait 40", "release RightArrow", "wait 60");
        Vector3 ol = GameObject.Find("OL").transform.position;
        Vector3 camera = GameObject.Find("Main Camera").transform.position;
        Assert.True(ol.x > 1);
        // The camera matches OL's x to one decimal and keeps its depth at -10.
        Assert.Equal(ol.x, camera.x, 1);
        Assert.Equal(-10, camera.z, 1);
    }
}
