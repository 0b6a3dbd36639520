/*
 * The default Ink start opens CentralPlaza with its managers, thirteen quests read from ink, Hugo
 * spawned and the key map saved. The Fake origin fills thirty quests, a seed written by a fake run
 * feeds a Seed start, and a custom map saved before the start survives it.
 */
using System.IO;
using System.Linq;
using FunctionsSystem;
using InkSystem;
using InputSystem;
using QuestSystem;
using QuestSystem.CharacterPlacement;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheFirstSceneWakesTheManagersReadsTheInkQuestsSpawnsHugoAndSavesTheKeyMap()
    {
        using World world = new World();
        // One frame lets the start finish before the checks.
        world.Type("wait 1");

        Assert.Equal("CentralPlaza", SceneManager.GetActiveScene().name);
        Assert.NotNull(DramaManager.instance);
        Assert.NotNull(CharacterPlaceManager.instance);
        Assert.Equal("CentralPlaza", GameFunctions.instance.get_current_scene());
        Assert.Equal("idle_1", DialogManager.instance.idlePlay.save.name);

        QuestManager quests = QuestManager.instance;
        Assert.Equal(13, quests.questCatalog.Count);
        Assert.Equal("FindTheKey", quests.questCatalog[0].essentials.name);
        Assert.Equal(2, quests.questCatalog[4].essentials.level);
        Assert.Equal(1, quests.CurrentLevel);
        Assert.Equal(new[] { "FindTheKey", "HelpJulio", "OpenTheDeck" }, quests.proposedQuests.Select(q => q.name));

        Assert.Equal(new Vector3(3, 0.5f, 0), GameObject.Find("Hugo(Clone)").transform.position);

        Assert.Equal(KeyCode.Space, InputConfiguration.GetKeyCode(InputAction.Jump));
        Assert.True(File.Exists(Path.Combine(world.Folder, "persistentData", "inputConfiguration.gd")));
    }

    [Fact]
    public void FakeAndSeedStartsFillTheCatalogWithoutInkStories()
    {
        string seedName;
        string seed;
        // The fake world is disposed before the seed world, so only the seed's file name and text,
        // kept in these locals, carry over to the new folder.
        using (World fake = new World(QuestManager.QuestOrigin.Fake))
        {
            fake.Type("wait 1");
            Assert.Equal(30, QuestManager.instance.questCatalog.Count);
            Assert.Equal("QuestNum29", QuestManager.instance.questCatalog[29].essentials.name);

            // The drama manager writes a single file ending in Seed.txt into the working folder.
            fake.Type("send \"DRAMA MANAGER\" CreateSeed_FirstRun");
            string seedFile = Directory.GetFiles(fake.Folder, "*Seed.txt").Single();
            seedName = Path.GetFileName(seedFile);
            seed = File.ReadAllText(seedFile);
        }

        using World world = new World(QuestManager.QuestOrigin.Seed, load: false);
        // With load false the seed file is placed before PlayMode.Start, and the seed start
        // rebuilds thirty quests with ten available.
        File.WriteAllText(Path.Combine(world.Folder, seedName), seed);
        PlayMode.Start();
        world.Type("wait 1");
        Assert.Equal(30, QuestManager.instance.questCatalog.Count);
        Assert.Equal(10, QuestManager.instance.GetEssentialsByProgress(Quest.Progress.Available).Count);
    }

    [Fact]
    public void ALaterRunLoadsTheSavedCustomKeyMap()
    {
        using World world = new World(load: false);
        // Set before PlayMode.Start, the saved W must outlast the start rather than be replaced by
        // the default Space.
        InputConfiguration.SetKeyCode(InputAction.Jump, KeyCode.W); // an earlier run's custom key, saved
        PlayMode.Start();
        world.Type("wait 1");

        Assert.Equal(KeyCode.W, InputConfiguration.GetKeyCode(InputAction.Jump));
    }
}
