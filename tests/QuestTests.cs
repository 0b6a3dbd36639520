/*
 * Plays quests through the dialogue: World.TalkToHugo opens the conversation, PassLines advances
 * its lines, clicks pick choices, and "DIALOG CANVAS" sends start quests or fire interactions
 * directly. The tests check the quest manager's active id, fase id, progress states, current level
 * and the quests proposed for the next level.
 */
using System.Linq;
using System.Text.RegularExpressions;
using QuestSystem;
using Xunit;

public class QuestTests
{
    [Fact]
    public void HelpJulioIsAcceptedPlaysCompletesAndTheNextLevelsProposedQuestsTakeOver()
    {
        using World world = new World();
        QuestManager quests = QuestManager.instance;
        world.TalkToHugo();
        world.PassLines(4);

        // Choice1 accepts quest 1, which becomes the active quest and is marked Accepted.
        Assert.Contains("[Text] DialogText:  Can you help me?", world.Type("click Choice1", "wait 2"));
        Assert.Equal(1, quests.activeQuestID);
        Assert.Equal(Quest.Progress.Accepted, quests.questCatalog[1].essentials.progress);

        // One more line moves quest 1 on to its second fase.
        world.PassLines(1);
        Assert.Equal(1, quests.GetCurrentFaseID());

        // Two more lines finish quest 1: no quest is active afterwards, and the level moves to 2.
        world.PassLines(2);
        Assert.Equal(Quest.Progress.Completed, quests.questCatalog[1].essentials.progress);
        Assert.Equal(-1, quests.activeQuestID);
        Assert.Equal(2, quests.CurrentLevel);
        Assert.NotEmpty(quests.proposedQuests);
        // Each proposed quest belongs to level 2.
        Assert.All(quests.proposedQuests, q => Assert.Equal(2, quests.questCatalog[q.id].essentials.level));

        Assert.Contains("[Text] DialogText:  Welcome to level two.", world.PassLines(2));
        string choices = world.PassLines(3);
        // The choice list offers one entry per proposed quest plus one more. Only choices with
        // visible text are counted.
        Assert.Equal(quests.proposedQuests.Count + 1, Regex.Matches(choices, @"\[Text\] Choice\d+Text: \S").Count);
    }

    [Fact]
    public void AnUnavailableSecondOrCompletedQuestIsRefused()
    {
        using World world = new World();
        QuestManager quests = QuestManager.instance;

        // Quest 4 can't start while it is unavailable, and no quest becomes active.
        Assert.Contains("[Error] ERROR in QuestSystem: Quest 4 is unavailable", world.Type("send \"DIALOG CANVAS\" StartQuest NightSwim"));
        Assert.Equal(-1, quests.activeQuestID);

        world.TalkToHugo();
        world.PassLines(4);
        world.Type("click Choice0", "wait 2");
        // While quest 0 is active, starting a second quest is refused, and quest 1 stays
        // Available.
        Assert.Contains("[Error] ERROR in QuestSystem: There is already and active quest of ID 0", world.Type("send \"DIALOG CANVAS\" StartQuest HelpJulio"));
        Assert.Equal(Quest.Progress.Available, quests.questCatalog[1].essentials.progress);

        world.PassLines(5);
        // Quest 0 is completed after five more lines, so starting it again is refused.
        Assert.Contains("[Error] ERROR in QuestSystem: Quest 0 has been completed", world.Type("send \"DIALOG CANVAS\" StartQuest FindTheKey"));
        Assert.Equal(-1, quests.activeQuestID);
    }

    [Fact]
    public void OnlyTheCurrentFasesObjectivesAdvanceFindTheKeyAndItsLastFaseCompletesIt()
    {
        using World world = new World();
        QuestManager quests = QuestManager.instance;
        world.TalkToHugo();
        world.PassLines(4);
        Assert.Contains("We are at step 0.", world.Type("click Choice0", "wait 2"));

        // Collecting object 7 and talking to Julio don't move fase 0 on. Only passing the dialogue
        // line does.
        world.Type("send \"DIALOG CANVAS\" GetObject 7", "send \"DIALOG CANVAS\" Conversation Julio");
        Assert.Equal(0, quests.GetCurrentFaseID());

        world.PassLines(1);
        Assert.Equal(1, quests.GetCurrentFaseID());
        Assert.Contains("Now we are at step 1.", world.PassLines(1));

        world.PassLines(1);
        // After the last fase, each fase's objectives check as complete and the quest is marked
        // Completed.
        Assert.True(quests.questCatalog[0].fases.All(f => f.CheckCompletion()));
        Assert.Equal(Quest.Progress.Completed, quests.questCatalog[0].essentials.progress);
        Assert.Equal(2, quests.CurrentLevel);
    }
}
