/*
 * Tests the rules under the features one unit at a time: alignment normalisation, input hold
 * timing, quest-manager error paths, fase objectives, door states, interaction ids, duplicate
 * detection, individual fitness and copying, GA breeding, and the GA_Tests statistics. Most tests
 * open a World with the fake quest origin, and some wait one frame before using the managers.
 * Logged errors are checked through the text that World.Said captures. Essentials and Individual
 * build quests with a given alignment and individuals that hold those quests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using InputSystem;
using InteractionSystem;
using QuestSystem;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths the game's features rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// Builds a quest with only an id and an alignment made from three values.
    /// </summary>
    static QuestEssentials Essentials(int id, float d, float s, float n) => new QuestEssentials { id = id, aligment = new Alignment(d, s, n) };

    /// <summary>
    /// Construct takes an object array holding the id and the quest list. Passing no quests gives
    /// an empty individual.
    /// </summary>
    static Individual Individual(int id, params QuestEssentials[] quests)
    {
        Individual individual = new Individual();
        individual.Construct(new object[] { id, quests.ToList() });
        return individual;
    }

    [Fact]
    public void AlignmentSetNormalisesAndModifyHalvesTowardTheModifierThenNormalises()
    {
        Alignment alignment = new Alignment();
        // SetAlignment divides each value by the sum: 1 + 1 + 2 = 4 gives 0.25, 0.25 and 0.5.
        alignment.SetAlignment(1, 1, 2);
        Assert.Equal(new[] { 0.25f, 0.25f, 0.5f }, alignment.typeValues);

        // (0.25 + 0.05) / 2, 0.25 / 2, 0.5 / 2 = 0.15, 0.125, 0.25, over their sum 0.525.
        alignment.ModifyAlignmentByAmmount(1, 0, 0);
        Assert.Equal(0.15f / 0.525f, alignment.GetAlignmentByType(Alignment.Type.Diurnal), 1e-6);
        Assert.Equal(0.125f / 0.525f, alignment.GetAlignmentByType(Alignment.Type.Synthetic), 1e-6);
        Assert.Equal(0.25f / 0.525f, alignment.GetAlignmentByType(Alignment.Type.Nocturnal), 1e-6);
    }

    [Fact]
    public void InputHandlerWaitsItsHoldTimeRunsOneTimeOnlyOnceAndStopsOnRelease()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        Actor ol = World.Find<Actor>("OL");
        // Wraps UpCommand with a 1 s hold time, and the final true is checked below as firing only
        // once per hold.
        InputHandler up = new InputHandler(new UpCommand(ol), 1f, true);
        // hold calls Compute(true) for the given number of frames and returns what was logged
        // meanwhile.
        Func<int, string> hold = frames => world.Said(() => { for (int i = 0; i < frames; i++) up.Compute(true); });

        // The press itself, then 1 s of 0.02 s frames: the 51st passes 1 s.
        Assert.DoesNotContain("Looking up", hold(51));
        Assert.Single(Regex.Matches(hold(1), "Looking up"));
        // 100 more held frames log nothing, because the command already fired once during this
        // hold.
        Assert.DoesNotContain("Looking up", hold(100));
        Assert.Equal(Direction.Up, World.Field<Direction>(ol, "verticalOrientation"));
        // Releasing clears the vertical orientation. A fresh 52-frame hold then fires again, so
        // the release restarted the hold timer.
        up.Compute(false);
        Assert.Equal(Direction.None, World.Field<Direction>(ol, "verticalOrientation"));
        Assert.Contains("Looking up", hold(52));

        InputHandler shoot = new InputHandler(new ShootCommand(ol));
        Assert.Equal(3, Regex.Matches(world.Said(() => { for (int i = 0; i < 4; i++) shoot.Compute(true); }), "Shoot").Count);
    }

    [Fact]
    public void CompleteFaseAndCompleteQuestWithoutAnAcceptedQuestLogAnErrorAndChangeNothing()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        world.Type("wait 1");
        QuestManager quests = QuestManager.instance;
        const string none = "[Error] ERROR in QuestSystem: There is no active quest to complete.";
        // With no active quest, both calls log the same error.
        Assert.Contains(none, world.Said(quests.CompleteFase));
        Assert.Contains(none, world.Said(quests.CompleteQuest));

        // With activeQuestID forced to 3, a quest that was never accepted, the other error is
        // logged. Neither call changes the level, the fase or the progress.
        world.Type("set \"QUEST MANAGER\" QuestManager activeQuestID 3");
        const string notAccepted = "[Error] ERROR in QuestSystem: Quest 3 has not been accepted, but game is trying to complete it.";
        Assert.Contains(notAccepted, world.Said(quests.CompleteFase));
        Assert.Contains(notAccepted, world.Said(quests.CompleteQuest));
        Assert.Equal((0, 0, Quest.Progress.Available), (quests.CurrentLevel, quests.questCatalog[3].essentials.currentFaseID, quests.questCatalog[3].essentials.progress));
    }

    [Fact]
    public void QuestFaseCountsObjectivesByTypeAndIdDropCountsDownAndAllDoneCompletes()
    {
        // The collection objective needs object 7 twice, and the conversation objective with 101
        // needs it once.
        QuestObjective collect = new QuestObjective { type = Interaction.Type.Collection, objectID = 7, objectGoal = 2 };
        QuestObjective talk = new QuestObjective { type = Interaction.Type.Conversation, objectID = 101, objectGoal = 1 };
        QuestFase fase = new QuestFase();
        fase.objectives.AddRange(new[] { collect, talk });

        // Only a matching type and id count, so id 8 and a conversation with id 7 are ignored.
        fase.CheckObjectives(Interaction.Type.Collection, 7);
        fase.CheckObjectives(Interaction.Type.Collection, 8);
        fase.CheckObjectives(Interaction.Type.Conversation, 7);
        Assert.Equal((1, 0), (collect.objectCount, talk.objectCount));
        fase.CheckObjectives(Interaction.Type.Collection, 7);
        Assert.True(collect.isComplete);
        Assert.False(fase.CheckCompletion());

        // A Drop of the same id counts back from 2 to 1 and clears isComplete.
        fase.CheckObjectives(Interaction.Type.Drop, 7);
        Assert.Equal((1, false), (collect.objectCount, collect.isComplete));
        fase.CheckObjectives(Interaction.Type.Collection, 7);
        fase.CheckObjectives(Interaction.Type.Conversation, 101);
        // Once both objectives are done, the fase reports itself complete.
        Assert.True(fase.CheckCompletion());
    }

    [Fact]
    public void DoorManagerKeepsDoorStatesRefreshesALoadedDoorAndAnUnknownDoorLogsAnError()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        world.Type("wait 1");
        // The change logs the door's current value. After a change with 1, the other door reads
        // back as Open.
        Assert.Contains("Current door CentralPlaza_Pools value is: Closed", world.Said(() => DoorManager.ChangeDoor("CentralPlaza_Pools", 0)));
        DoorManager.ChangeDoor("ObservationDeck_Pools", 1);
        Assert.Equal(Door.Status.Open, DoorManager.GetDoorValue("ObservationDeck_Pools"));

        const string unknown = "[Error] ERROR in DoorStates: doorName doesn't exist in dictionary";
        Assert.Contains(unknown, world.Said(() => DoorManager.ChangeDoor("Nowhere_Else", 1)));
        // An unknown name logs the error in both calls, and GetDoorValue then returns Closed.
        Assert.Contains(unknown, world.Said(() => Assert.Equal(Door.Status.Closed, DoorManager.GetDoorValue("Else_Nowhere"))));
    }

    [Fact]
    public void InteractionEventsCarryTheIdOrTheNamesIdAndAnUnknownNameIs100()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake, load: false);
        List<(Interaction.Type, int)> heard = new List<(Interaction.Type, int)>();
        // Records each event raised, with its type and id.
        Interaction.OnInteraction += (type, id) => heard.Add((type, id));

        Interaction.SendInteractionEvent(Interaction.Type.Collection, 7);
        // A name is turned into its id: Julio is 102, and an unknown name is sent as 100, which
        // GetNameByID names Player.
        Interaction.SendInteractionEvent(Interaction.Type.Conversation, "Julio");
        Interaction.SendInteractionEvent(Interaction.Type.Conversation, "Nobody");
        Assert.Equal(new[] { (Interaction.Type.Collection, 7), (Interaction.Type.Conversation, 102), (Interaction.Type.Conversation, 100) }, heard);

        // GetIDByName returns -1 for an unknown name, and GetNameByID returns "---" for an id
        // without a name.
        Assert.Equal((101, -1), (Interaction.GetIDByName("Hugo"), Interaction.GetIDByName("Nobody")));
        Assert.Equal(("Julio", "Player", "---"), (Interaction.GetNameByID(102), Interaction.GetNameByID(100), Interaction.GetNameByID(5)));
    }

    [Fact]
    public void CheckForDuplicatesComparesCombosUnorderedWithTheirCounts()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        CheckForDuplicates duplicates = World.Find<CheckForDuplicates>("DRAMA MANAGER");
        QuestEssentials a = Essentials(1, 1, 0, 0), b = Essentials(2, 0, 1, 0), c = Essentials(3, 0, 0, 1);

        // Order doesn't matter, but length and repeat counts do, so a, a, b doesn't equal a, b, b.
        Assert.True(duplicates.AreCombosEqual(new List<QuestEssentials> { a, b, c }, new List<QuestEssentials> { c, a, b }));
        Assert.False(duplicates.AreCombosEqual(new List<QuestEssentials> { a, b }, new List<QuestEssentials> { a, b, c }));
        Assert.False(duplicates.AreCombosEqual(new List<QuestEssentials> { a, a, b }, new List<QuestEssentials> { a, b, b }));

        List<Individual> population = new List<Individual> { Individual(0, a, b), Individual(1, b, c) };
        // IsComboOnPop finds b, a as the first individual's a, b, while a, c matches no
        // individual.
        Assert.True(duplicates.IsComboOnPop(population, new List<QuestEssentials> { b, a }));
        Assert.False(duplicates.IsComboOnPop(population, new List<QuestEssentials> { a, c }));
    }

    [Fact]
    public void IndividualFitnessIsTheMeanRegimentDistanceOrTheExactEuclideanAndOneQuestIsInfinite()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        world.Type("wait 1");
        // 1, 1, 2 gives the player 0.25, 0.25, 0.5, the near quest's exact alignment.
        World.Find<PlayerModel>("DRAMA MANAGER").SetPlayerAlignment(1, 1, 2);
        QuestEssentials near = Essentials(1, 0.25f, 0.25f, 0.5f), far = Essentials(2, 0.55f, 0.25f, 0.2f);

        // |0.3| + 0 + |0.3| over 3 is 0.2 for the far quest, 0 for the near one: a mean of 0.1.
        Individual pair = Individual(0, near, far);
        pair.Fitness_Calculation(0.3f, 2, new List<Individual>(), true);
        Assert.Equal(0.1f, pair.fitness, 1e-6);
        // The mean alignment (0.4, 0.25, 0.35) is 0.15 and -0.15 off the player's (0.25, 0.25, 0.5).
        pair.Fitness_Calculation_Exact();
        Assert.Equal(MathF.Sqrt(2 * 0.15f * 0.15f), pair.fitness, 1e-6);

        // A set of one quest, or of none, is scored Infinity.
        Individual single = Individual(1, near), empty = Individual(2);
        single.Fitness_Calculation(0.3f, 2, new List<Individual>(), true);
        empty.Fitness_Calculation(0.3f, 2, new List<Individual>(), true);
        Assert.Equal((Mathf.Infinity, Mathf.Infinity), (single.fitness, empty.fitness));
        // The fitness is reset first, so the Infinity must come from the exact measure itself.
        single.fitness = 0;
        single.Fitness_Calculation_Exact();
        Assert.Equal(Mathf.Infinity, single.fitness);
    }

    [Fact]
    public void DeepCopyTakesTheNextIdAndItsOwnQuestListAndAlignment()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        Individual original = Individual(5, Essentials(1, 1, 0, 0), Essentials(2, 0, 1, 0));
        original.fitness = 0.4f;
        // The copy takes its id from the static counter and advances the counter.
        GA.individual_id_counter = 40;

        Individual copy = original.DeepCopy();
        Assert.Equal((40, 41, 0.4f), (copy.id, GA.individual_id_counter, copy.fitness));
        // The lists hold the same quests, but adding to the copy's list still leaves the original
        // with two quests.
        Assert.Equal(original.ProposedQuests, copy.ProposedQuests);
        copy.ProposedQuests.Add(Essentials(3, 0, 0, 1));
        copy.TotalAligment.SetAlignment(0, 0, 1);
        Assert.Equal(2, original.ProposedQuests.Count);
        // The original's total alignment stays the mean of its quests, (0.5, 0.5, 0).
        Assert.Equal(new[] { 0.5f, 0.5f, 0f }, original.TotalAligment.typeValues);
    }

    [Fact]
    public void CrossoverKeepsThePopulationSizeAddsNoDuplicateAndCountsItsChildren()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        world.Type("wait 1");
        GA ga = World.Find<GA>("DRAMA MANAGER");
        CheckForDuplicates duplicates = World.Find<CheckForDuplicates>("DRAMA MANAGER");
        GA_Tests tests = World.Find<GA_Tests>("DRAMA MANAGER");
        // The population must exist before the GA parameters are set and children are bred.
        World.Find<DramaManager>("DRAMA MANAGER").StartPopulation();
        ga.SetParamForTests(1f, 0f, ga.MinDistanceForSharing, ga.ShareInfluence, 3, 5, 16, ga.NumPerSpecies);

        List<Individual> children = new List<Individual>();
        // The return value is the number of children added. It equals the list's size, 16 or 17
        // for a target of 16.
        int added = ga.CreateNewPopulation_WithSpecies(ga.population, children, 1f, 16);
        Assert.Equal(children.Count, added);
        Assert.InRange(children.Count, 16, 17);
        for (int i = 0; i < children.Count; i++)
        {
            // Each child is compared with every later child, so no two children share a combo.
            Assert.DoesNotContain(children.Skip(i + 1), other => duplicates.AreCombosEqual(children[i].ProposedQuests, other.ProposedQuests));
        }

        // Mutations (adds and deletes) leave their parents' sets as they were.
        ga.MutationRate = 1f;
        List<string> parents = ga.population.Select(i => string.Join(",", i.ProposedQuests.Select(q => q.id))).ToList();
        // Each parent's id string is taken before the call and compared after it.
        ga.CreateNewPopulation_WithSpecies(ga.population, new List<Individual>(), 0f, 16);
        Assert.Equal(parents, ga.population.Select(i => string.Join(",", i.ProposedQuests.Select(q => q.id))));
        // The mutation rate is set back to 0, so the full run below counts no mutations.
        ga.MutationRate = 0f;

        ga.RunGA_WithSpecies();
        // The elite in front of 16 or 17 children.
        Assert.InRange(ga.population.Count, 17, 18);
        // 5 generations of at least 16 children, at most 2 a crossover; each child checked against its 2 parents.
        int crossovers = World.Field<List<int>>(tests, "RunListOf_CrossoverNumber").Single();
        Assert.True(crossovers >= 80 && crossovers % 2 == 0);
        Assert.InRange(World.Field<List<int>>(tests, "RunListOf_CrossoverChildren").Single(), 0, 2 * crossovers);
        // With mutation at 0, the run records no mutations and no mutated children.
        Assert.Equal((0, 0), (World.Field<List<int>>(tests, "RunListOf_MutNumber").Single(), World.Field<List<int>>(tests, "RunListOf_MutChildren").Single()));
    }

    [Fact]
    public void GaTestsStatisticsComputeComboDifferenceErrorDiversityAndMeans()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        GA_Tests tests = World.Find<GA_Tests>("DRAMA MANAGER");

        // 2 ids in common: 1 - (2/3 + 2/4) / 2, whichever list is longer.
        Assert.Equal(41.666668f, tests.Calculate_Difference_In_Combos(new List<int> { 1, 2, 3 }, new List<int> { 2, 3, 4, 5 }), 1e-4);
        Assert.Equal(0.41666667f, tests.Calculate_Difference_In_Combos(new List<int> { 2, 3, 4, 5 }, new List<int> { 1, 2, 3 }, false), 1e-6);
        // sqrt((9 + 1 + 16) / 3)
        Assert.Equal(2.9439204f, tests.CalculateStandardFloatError(new List<float> { 2, 4, 9 }, 5), 1e-5);

        // Pairs differ 50% (a, b) and 100% (a, c), (b, c): each one's mean difference is 75, 75 and 100.
        QuestEssentials q0 = Essentials(0, 1, 0, 0), q1 = Essentials(1, 1, 0, 0), q2 = Essentials(2, 1, 0, 0), q3 = Essentials(3, 1, 0, 0), q4 = Essentials(4, 1, 0, 0);
        // The sets {0,1} and {1,2} share one of their two quests, while {3,4} shares none with
        // either.
        List<Individual> population = new List<Individual> { Individual(0, q0, q1), Individual(1, q1, q2), Individual(2, q3, q4) };
        float[] diversity = tests.Mean_N_StandardErrorDiversityForPop(population);
        // The population's diversity is the mean of 75, 75 and 100, which is 250 / 3, about 83.33.
        Assert.Equal(250f / 3f, diversity[0], 1e-4);
        // The error and the median are taken over every individual's: 75, 75 and 100.
        Assert.Equal(MathF.Sqrt((2 * 25f / 3f * 25f / 3f + 50f / 3f * 50f / 3f) / 3f), diversity[1], 1e-4);
        // The median of 75, 75 and 100 is 75.
        Assert.Equal(75f, diversity[2]);

        Individual Fit(float fitness) => new Individual { fitness = fitness };
        List<List<Individual>> runs = new List<List<Individual>> { new List<Individual> { Fit(1), Fit(2) }, new List<Individual> { Fit(3), Fit(6) } };
        // Means are taken across runs at each generation: (1 + 3) / 2 = 2 and (2 + 6) / 2 = 4,
        // rather than per run.
        Assert.Equal(new[] { 2f, 4f }, tests.Calculate_Float_Mean(runs));
    }
}
