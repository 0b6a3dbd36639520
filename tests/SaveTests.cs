/*
 * Profile slots are saved through SaveLoad and read back into SaveLoad.savedGames, with
 * GameData.current following each save and erase, and the key map is written to
 * inputConfiguration.gd through Serialization. With load false no scene starts, so a test calls
 * SaveLoad or PlayMode.Start itself on an empty persistentData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using InputSystem;
using QuestSystem;
using UnityEngine;
using Xunit;

/// <summary>Save slots and the key map, kept in persistentData through BinaryFormatter.</summary>
public class SaveTests
{
    [Fact]
    public void SaveSlotsAreKeptInPersistentDataAndGameDataCurrentFollows()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake, load: false);
        SaveLoad.CreateAndSave(0);
        Assert.Equal(0, GameData.current.id);
        GameData ana = new GameData { savedName = "Ana", isCreated = true, activeQuestID = 3 };
        ana.completedQuests.Add(2);
        SaveLoad.SaveIndex(ana, 2);
        Assert.Same(ana, GameData.current);

        // A fresh four-slot array before loading proves the slots come back from the file, not
        // from memory; slot 1 was never saved and stays null.
        SaveLoad.savedGames = new GameData[4];
        SaveLoad.LoadGames();
        Assert.Equal(0, SaveLoad.savedGames[0].id);
        Assert.Null(SaveLoad.savedGames[1]);
        Assert.Equal(("Ana", 2, 3, true), (SaveLoad.savedGames[2].savedName, SaveLoad.savedGames[2].id, SaveLoad.savedGames[2].activeQuestID, SaveLoad.savedGames[2].isCreated));
        Assert.Equal(new[] { 2 }, SaveLoad.savedGames[2].completedQuests);

        // Erasing slot 2 leaves it current and saved as a blank profile: it reloads as "New
        // Profile" with id 2 and isCreated false.
        SaveLoad.Erase(2);
        Assert.Equal(2, GameData.current.id);
        SaveLoad.LoadGames();
        Assert.Equal(("New Profile", 2, false), (SaveLoad.savedGames[2].savedName, SaveLoad.savedGames[2].id, SaveLoad.savedGames[2].isCreated));

        // EraseAll rewrites every slot blank and leaves slot 3 current, so the four slots reload
        // with ids 0 to 3 and no completed quests.
        SaveLoad.EraseAll();
        Assert.Equal(3, GameData.current.id);
        SaveLoad.savedGames = new GameData[4];
        SaveLoad.LoadGames();
        Assert.Equal(new[] { 0, 1, 2, 3 }, Array.ConvertAll(SaveLoad.savedGames, g => g.id));
        Assert.Empty(SaveLoad.savedGames[2].completedQuests);
    }

    [Fact]
    public void LoadGamesWithoutAFileKeepsTheSlotsAndASlotPastTheFourthIsNotSaved()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake, load: false);
        GameData kept = new GameData { savedName = "Kept" };
        SaveLoad.savedGames[1] = kept;
        SaveLoad.LoadGames();
        Assert.Same(kept, SaveLoad.savedGames[1]);

        // Index 4 is past the four slots: the call throws and no save file is left behind.
        Assert.Throws<IndexOutOfRangeException>(() => SaveLoad.CreateAndSave(4));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "savedGames.gd")));
    }

    [Fact]
    public void ASetKeyIsSavedThroughSerializationAndDrivesThePlayer()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        // Twenty frames let the start load the key map, where Jump is Space.
        world.Type("wait 20");
        Assert.Equal(KeyCode.Space, InputConfiguration.GetKeyCode(InputAction.Jump));

        InputConfiguration.SetKeyCode(InputAction.Jump, KeyCode.W);
        Assert.Equal(KeyCode.W, InputConfiguration.GetKeyCode(InputAction.Jump));
        // Reading the file directly shows that SetKeyCode saved the whole map of seven actions,
        // not only the changed one.
        Dictionary<InputAction, KeyCode> saved = Serialization.Deserialize<Dictionary<InputAction, KeyCode>>("/inputConfiguration.gd");
        Assert.Equal(7, saved.Count);
        Assert.Equal(KeyCode.W, saved[InputAction.Jump]);
        // After remapping, Space no longer makes the player jump and W does.
        Assert.DoesNotContain("Jumping", world.Type("press Space 3"));
        Assert.Contains("Jumping", world.Type("press W 3"));
    }

    [Fact]
    public void TheFirstLoadSavesTheDefaultMapAndAMissingFileDeserializesToANewObject()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake, load: false);
        string file = Path.Combine(Application.persistentDataPath, "inputConfiguration.gd");
        Assert.False(File.Exists(file));
        // The file is absent until the start runs; one frame later the default map is on disk.
        PlayMode.Start();
        world.Type("wait 1");

        Dictionary<InputAction, KeyCode> saved = Serialization.Deserialize<Dictionary<InputAction, KeyCode>>("/inputConfiguration.gd");
        Assert.Equal(new Dictionary<InputAction, KeyCode> {
            { InputAction.Right, KeyCode.RightArrow }, { InputAction.Left, KeyCode.LeftArrow }, { InputAction.Up, KeyCode.UpArrow },
            { InputAction.Down, KeyCode.DownArrow }, { InputAction.Jump, KeyCode.Space }, { InputAction.Shoot, KeyCode.LeftShift },
            { InputAction.Interact, KeyCode.E } }, saved);

        Dictionary<InputAction, KeyCode> missing = null;
        // Said captures the console: a missing file gives an empty new dictionary and two error
        // lines, the path check and the caught FileNotFoundException.
        string said = world.Said(() => missing = Serialization.Deserialize<Dictionary<InputAction, KeyCode>>("/missing.gd"));
        Assert.Empty(missing);
        Assert.Contains("ERROR in Deserialize: file path doesn't exist. Path: " + Application.persistentDataPath + "/missing.gd", said);
        Assert.Contains("ERROR while deserializing object Dictionary`2: FileNotFoundException", said);
    }
}
