/*
 * Exercises the genetic quest search on the drama-manager object by sending it method names
 * through World.Type, as the Inspector would. The tests then check the chosen quest set, the
 * GA_Tests statistics and the text files written under two fixed folders. The helpers build the
 * command text, read a written file with trailing whitespace trimmed, split file sections into
 * float arrays and turn quest lists into comma-joined ids. Every test uses the fake quest origin.
 * The seed test writes a file in one World and reads it back in a second World that uses the seed
 * origin.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuestSystem;
using UnityEngine;
using Xunit;

/// <summary>The quest search's research tools on "DRAMA MANAGER", sent as the Inspector would.</summary>
public class QuestSearchTests
{
    /// <summary>
    /// Folder prefixes for the statistics files and for the graph and seed files. Read combines
    /// each one with world.Folder.
    /// </summary>
    const string GaTests = @"C:\cygwin64\home\GA_Tests\";
    const string GraphFiles = @"C:\Users\Researcher\Desktop\DissertationGame\OldLady\Assets\GraphFiles\";

    /// <summary>
    /// Prefixes the "send" command and the quoted object name, then returns whatever was logged
    /// while the method ran.
    /// </summary>
    static string Send(World world, string method) => world.Type("send \"DRAMA MANAGER\" " + method);

    /// <summary>
    /// TrimEnd drops the final newline, so exact comparisons and later splits don't meet an empty
    /// last entry.
    /// </summary>
    static string Read(World world, string name) => File.ReadAllText(Path.Combine(world.Folder, name)).TrimEnd();

    /// <summary>
    /// Splits on both ';' and ',' so that nested sections flatten into one array: "1,2;3" gives 1,
    /// 2, 3.
    /// </summary>
    static float[] Floats(string section) => section.Split(';', ',').Select(float.Parse).ToArray();

    /// <summary>
    /// Quests with ids 3 and 7 give "3,7", with no trailing comma.
    /// </summary>
    static string Ids(IEnumerable<QuestEssentials> quests) => string.Join(",", quests.Select(q => q.id));

    /// <summary>An individual as the seed file writes it: id, set size, quest ids.</summary>
    static string SeedLine(Individual i) => i.id + "," + i.ProposedQuests.Count + "," + Ids(i.ProposedQuests);

    [Fact]
    public void GenerateProposedQuestsProposesTheFittestSetOfTheAvailableQuests()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        string said = Send(world, "GenerateProposedQuests");

        List<QuestEssentials> proposed = QuestManager.instance.proposedQuests;
        GA_Tests tests = World.Find<GA_Tests>("DRAMA MANAGER");
        Individual best = tests.GABestBB;
        // Assert.Same shows that proposedQuests is the best individual's own list, not a copy of
        // it.
        Assert.Same(best.ProposedQuests, proposed);
        // The fittest individual of the last generation, not the runner-up.
        Assert.Same(tests.Whole_Run_Best.Last().Last(), best);
        // The set holds 2 to 9 quests with no repeated id, and each quest is from level 0 and
        // still available.
        Assert.InRange(proposed.Count, 2, 9);
        Assert.Equal(proposed.Count, proposed.Select(q => q.id).Distinct().Count());
        Assert.All(proposed, q => Assert.True(q.level == 0 && q.progress == Quest.Progress.Available));
        // The player stands at (0, 0, 0): the fitness is the mean over the set of each quest's mean alignment.
        Assert.Equal(proposed.Average(q => q.aligment.typeValues.Average()), best.fitness, 1e-5);
        // The log prints the fitness and then the ids, with each id followed by a comma.
        Assert.Contains("Fitness: " + best.fitness + " Combination: " + Ids(proposed) + ",", said);
    }

    [Fact]
    public void RunGaRunsTestTimesAndWritesTheLogsAndStatisticsFiles()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        // StartPopulation is sent before RunGA so the GA has a population to evolve.
        string said = world.Type("send \"DRAMA MANAGER\" StartPopulation", "send \"DRAMA MANAGER\" RunGA");

        // 16 individuals over 8 available quests gives 2 per species.
        Assert.Contains("Population 16 / Available quests 8 = num per species 2", said);
        // There are two runs, so the end-of-run marker appears twice.
        Assert.Equal(2, said.Split("Ending this Run!").Length - 1);
        Assert.Equal("5;16;0.8;0.3;3;10;2", Read(world, GaTests + "Configuration.txt"));
        // Each run's best fitness of its 6 generations, then the mean and the standard error of each run.
        string[] best = Read(world, GaTests + "BestFitness.txt").Split('#');
        // The four '#' sections are run 1, run 2, the two runs' means and then their two standard
        // errors.
        Assert.Equal(4, best.Length);
        float[] run1 = Floats(best[0]), run2 = Floats(best[1]), means = Floats(best[2]);
        Assert.Equal(6, run1.Length);
        // Each generation's best never rises above the previous one, because lower fitness is
        // better, as the exact-search test also shows.
        Assert.True(run1.Zip(run1.Skip(1), (a, b) => b <= a).All(x => x));
        Assert.Equal(run1.Average(), means[0], 1e-5);
        Assert.Equal(run2.Average(), means[1], 1e-5);
        Assert.Equal(2, Floats(best[3]).Length);
        // Each of these files carries six values, one per generation, in its second section.
        foreach (string file in new[] { "AverageFitness", "Diversity", "DiversityError", "DiversityMedian", "AverageIndiSize" })
        {
            Assert.Equal(6, Floats(Read(world, GaTests + file + ".txt").Split('#')[1]).Length);
        }
        foreach (string file in new[] { "CrossoverData", "MutationData" })
        {
            // Each of these files holds two pairs of whole numbers separated by '|'.
            Assert.Matches(@"^\d+;\d+\|\d+;\d+$", Read(world, GaTests + file + ".txt"));
        }
    }

    [Fact]
    public void CreateSeedFirstRunWritesTheSeedThatTheSeedOriginReadsBack()
    {
        string seed;
        List<string> quests, population;
        // The first World writes the seed. Its catalog and population are captured as text before
        // the World is disposed.
        using (World world = new World(QuestManager.QuestOrigin.Fake))
        {
            Send(world, "CreateSeed_FirstRun");
            seed = Read(world, GraphFiles + "Seed.txt");
            // Each quest becomes "id,level,values...", the same form that the seed's quest section
            // uses.
            quests = QuestManager.instance.questCatalog.Select(q => q.essentials)
                .Select(e => e.id + "," + e.level + "," + string.Join(",", e.aligment.typeValues)).ToList();
            population = World.Find<GA>("DRAMA MANAGER").population.Select(SeedLine).ToList();
        }
        // The seed file is the quest section and the population section joined by '#', with the
        // entries in each section split by ';'.
        Assert.Equal(string.Join(";", quests) + "#" + string.Join(";", population), seed);
        // The last of the 10 available quests is picked too.
        Assert.Contains(population, p => p.Split(',').Skip(2).Contains("9"));

        // load: false lets the seed file be written before PlayMode.Start, so the seed origin
        // finds it when the population starts.
        using (World world = new World(QuestManager.QuestOrigin.Seed, load: false))
        {
            File.WriteAllText(Path.Combine(world.Folder, GraphFiles + "Seed.txt"), seed);
            PlayMode.Start();
            string said = Send(world, "StartPopulation");

            Assert.Contains("Creating population from file", said);
            List<Quest> catalog = QuestManager.instance.questCatalog;
            // The catalog read back matches the written one entry by entry and holds at least 30
            // quests.
            Assert.Equal(quests, catalog.Select(q => q.essentials)
                .Select(e => e.id + "," + e.level + "," + string.Join(",", e.aligment.typeValues)));
            Assert.Equal("QuestNum29", catalog[29].essentials.name);
            Assert.Equal(population, World.Find<GA>("DRAMA MANAGER").population.Select(SeedLine));

            // Read to 12 or to 32, the picks spread over the whole seed, up to one of its last two.
            foreach (int size in new[] { 12, 32 })
            {
                // Setting PopulationSize and restarting reads the seed again at the new size.
                world.Type("set \"DRAMA MANAGER\" GA PopulationSize " + size, "send \"DRAMA MANAGER\" StartPopulation");
                List<Individual> read = World.Find<GA>("DRAMA MANAGER").population;
                Assert.Equal(size, read.Count);
                Assert.Contains(SeedLine(read.Last()), population.Skip(14));
            }
        }
    }

    [Fact]
    public void SimulateLvlCycleProposesForEachLevelAndMovesThePlayerToAPickedQuest()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        Assert.Contains("End Simulation", Send(world, "SimulateLvlCycle"));

        Assert.Equal(2, QuestManager.instance.CurrentLevel);
        Assert.Equal(3, World.Find<PlayerModel>("DRAMA MANAGER").alignmentModifications);
        // Each level's header sits three lines after the previous header, and the line after each
        // header starts with " PM: ".
        string[] log = Read(world, GaTests + "playerLog.txt").Split('\n');
        Assert.Equal(new[] { "===Level 0 ===", " PM: 0;0;0" }, log.Take(2));
        Assert.Equal("===Level 1 ===", log[3]);
        Assert.Equal("===Level 2 ===", log[6]);
        // From (0, 0, 0) the first pick leaves the player at the picked quest's alignment, normalised.
        Assert.Equal(1f, Floats(log[4].Substring(" PM: ".Length)).Sum(), 1e-5);
        Assert.Equal(5, Read(world, GaTests + "BestFitness.txt").Split('#').Length);
        Assert.True(File.Exists(Path.Combine(world.Folder, GaTests + "playerQuestLog.txt")));
    }

    [Fact]
    public void TestAgainstExactWritesTheGaAndTheExactBestAndTheExactIsNoWorse()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        string said = world.Type("send \"DRAMA MANAGER\" TestAgainstExact");

        // Every combination of 2 to 9 of the 10 available quests: 2^10 - 1 - 10 - 1.
        Assert.Contains("Combinations created = 1012", said);
        GA_Tests tests = World.Find<GA_Tests>("DRAMA MANAGER");
        // Blank lines are dropped before counting, so a trailing newline isn't counted as a line.
        string[] lines = Read(world, GraphFiles + "GA_vs_Exact.txt").Split('\n').Where(l => l != "").ToArray();
        Assert.Equal(2, lines.Length);
        Assert.StartsWith("10;", lines[0]);
        // The third field of the second line is the exact search's best fitness, compared as text.
        Assert.Equal(tests.ExactBestBB.fitness.ToString(), lines[1].Split(';')[2]);

        // The GA's best set is rebuilt as a new individual so that both sets are scored by the
        // same exact measure before they are compared.
        Individual gaSet = new Individual();
        gaSet.Construct(new object[] { 0, tests.GABestBB.ProposedQuests });
        gaSet.Fitness_Calculation_Exact();
        Assert.True(tests.ExactBestBB.fitness <= gaSet.fitness);
        // A normalised set alignment is at least 1/sqrt(3) from the player's (0, 0, 0).
        Assert.True(tests.ExactBestBB.fitness >= 0.57735f);
    }

    [Fact]
    public void GenerateNextProposedQuestsRunsUpToTheFinalLevelsEndCycleStatistics()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        // With OpenAllQuests set, each of the three calls changes level. In the next test, without
        // this setting, level 3 has no quests.
        world.Type("set \"QUEST MANAGER\" QuestManager OpenAllQuests true");
        for (int level = 1; level <= 3; level++)
        {
            Assert.Contains("CHANGING LEVEL", Send(world, "GenerateNextProposedQuests"));
            Assert.Equal(level, QuestManager.instance.CurrentLevel);
        }
        Assert.Contains("YOU HAVE REACHED THE FINAL LEVEL", Send(world, "GenerateNextProposedQuests"));

        // The file has three lines: the minimum and maximum of the per-generation means, a summary
        // line that starts with parameters, and the per-generation means.
        string[] stats = Read(world, GraphFiles + "BestFitnessPerGen.txt").Split('\n');
        List<List<Individual>> runs = World.Find<GA_Tests>("DRAMA MANAGER").Whole_Run_Best;
        // There is one best list per run, three in all, and each list covers six generations.
        Assert.Equal(3, runs.Count);
        float[] means = Floats(stats[2]);
        for (int generation = 0; generation < 6; generation++)
        {
            // Each generation's mean is taken across the three runs at that generation's index.
            Assert.Equal(runs.Average(run => run[generation].fitness), means[generation], 1e-5);
        }
        float[] range = Floats(stats[0]);
        Assert.Equal(new[] { means.Min(), means.Max() }, range);
        Assert.StartsWith("5,16,0.8,3,10,", stats[1]);
        // Fields 5 and 6 of the summary line are the mean of the means and the fourth generation's
        // mean.
        Assert.Equal(means.Average(), Floats(stats[1])[5], 1e-5);
        Assert.Equal(means[3], Floats(stats[1])[6]);
    }

    [Fact]
    public void GenerateNextProposedQuestsChangesToALevelWithoutQuestsAndProposesNone()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        int changes = 0;
        // Counts each level change raised through the static OnLevelChanged event.
        QuestManager.OnLevelChanged += () => changes++;
        world.Type("send \"DRAMA MANAGER\" GenerateNextProposedQuests", "send \"DRAMA MANAGER\" GenerateNextProposedQuests");
        // The third call reaches level 3, which has no quests, and it still raises a level change.
        Assert.Contains("Number of quests on level 3 is 0", Send(world, "GenerateNextProposedQuests"));
        Assert.Equal(3, changes);
        Assert.Empty(QuestManager.instance.proposedQuests);
    }

    [Fact]
    public void StartOnLoadStartsTheSearchTenSecondsAfterLoad()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        // 500 frames of 0.02 s make 10 s. Nothing has started by then, and the 501st frame starts
        // the search.
        Assert.DoesNotContain("StartProposedQuests", world.Type("wait 500"));
        Assert.Empty(QuestManager.instance.proposedQuests);

        Assert.Contains("StartProposedQuests", world.Type("wait 1"));
        Assert.NotEmpty(QuestManager.instance.proposedQuests);
    }
}
