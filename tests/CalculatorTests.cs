/*
 * Drives the quest calculator on the "DRAMA MANAGER" object through console "set" commands: each
 * assigns a field or raises a calculate flag, and the printed output is checked along with the
 * flag dropping back to false. The same fields persist between commands, so later computations
 * reuse the target alignment set earlier. The last two tests call Solution's static permutation
 * and combination helpers directly, one after walking through the ObservationDeck door so the
 * scene's logged combination test can be read.
 */
using System.Linq;
using System.Text.RegularExpressions;
using QuestSystem;
using UnityEngine;
using Xunit;

/// <summary>The Inspector's quest calculator, and Solution's permutations and combinations.</summary>
public class CalculatorTests
{
    const string Calculator = "set \"DRAMA MANAGER\" calculateQuests ";

    [Fact]
    public void CalculateQuestsFlagsComputeCombinationCountsFitnessDistanceAndComboDifference()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        calculateQuests calculator = World.Find<calculateQuests>("DRAMA MANAGER");

        // questsPool must be set before calculate_num_combos so the count uses a pool of 4.
        string counts = world.Type(Calculator + "questsPool 4", Calculator + "calculate_num_combos true");
        Assert.Contains("1 total possibilites for 2 quests\n4 total possibilites for 3 quests\n11 total possibilites for 4 quests", counts.Replace("\r", ""));
        Assert.Equal(4, calculator.questsPool);
        Assert.False(calculator.calculate_num_combos);

        // The player starts at (0, 0, 0): a gap of 0.5, plus 1/3² for three quests.
        string fitness = world.Type(Calculator + "target_alignment 0.3,0.4,0", Calculator + "num_quests 3", Calculator + "calculate_fitness true");
        // The 0.5 printed on its own line is the gap between the target (0.3, 0.4, 0) and the
        // start (0, 0, 0): √(0.09 + 0.16) = √0.25.
        Assert.Contains("0.5\n", fitness.Replace("\r", ""));
        Assert.Contains("Fitness is = " + (0.5f + 1f / 9f), fitness);

        // The target from the fitness step still holds. Against (0, 0.4, 0.3) the differences are
        // 0.3, 0 and 0.3, so the distance is √(0.09 + 0.09) = √0.18 ≈ 0.424.
        Assert.Contains("Distance is = " + Mathf.Sqrt(0.18f), world.Type(Calculator + "comparing_alignment 0,0.4,0.3", Calculator + "calculate_distance true"));

        // 2 ids in common: (2/3 + 2/4) / 2 alike.
        Assert.Contains("Dif % is = " + (1f - (2f / 3f + 2f / 4f) / 2f) * 100f,
            world.Type(Calculator + "target_combo 1,2,3", Calculator + "comparing_combo 2,3,4,5", Calculator + "calculate_dif true"));
        Assert.False(calculator.calculate_dif);
    }

    [Fact]
    public void CalculateQuestsSizeTermPunishesOneQuestAndIsOneOverTheCountPastFive()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        // Assigned directly instead of by console so that each num_quests run below starts from
        // the same 0.5 gap.
        World.Find<calculateQuests>("DRAMA MANAGER").target_alignment = new[] { 0.3f, 0.4f, 0f };
        // One quest gives an infinite fitness; five gives 0.5 + 1/5² = 0.54; six gives 0.5 + 1/6
        // rather than 1/36.
        Assert.Contains("Fitness is = " + Mathf.Infinity, world.Type(Calculator + "num_quests 1", Calculator + "calculate_fitness true"));
        Assert.Contains("Fitness is = " + (0.5f + 1f / 25f), world.Type(Calculator + "num_quests 5", Calculator + "calculate_fitness true"));
        Assert.Contains("Fitness is = " + (0.5f + 1f / 6f), world.Type(Calculator + "num_quests 6", Calculator + "calculate_fitness true"));
    }

    [Fact]
    public void SolutionTestLogsThe126CombinationsWhenObservationDeckLoads()
    {
        using World world = new World(QuestManager.QuestOrigin.Fake);
        Transform player = GameObject.Find("Player").transform;
        // Holds A until the player reaches x ≤ -13.9 (300 frames at most), the door to
        // ObservationDeck, then uses it with Talk.
        world.Type("hold A");
        for (int frame = 0; frame < 300 && player.position.x > -13.9f; frame++)
        {
            world.Type("wait 1");
        }
        string deck = world.Type("release A", "button Talk", "wait 1");

        // 126 is the number of ways to choose 5 of the digits 1 to 9.
        Assert.Contains("Test result has 126 combinations", deck);
        // Only lines that are exactly five digits count as combinations, so other log lines are
        // ignored.
        string[] combinations = Regex.Matches(deck, @"^\d{5}$", RegexOptions.Multiline).Select(m => m.Value).ToArray();
        Assert.Equal(126, combinations.Distinct().Count());
        Assert.Equal(("12345", "56789"), (combinations.First(), combinations.Last()));
        // Each combination equals its own digits sorted and deduplicated, so the digits are
        // distinct and strictly ascending.
        Assert.All(combinations, c => Assert.Equal(string.Concat(c.Distinct().OrderBy(ch => ch)), c));

        Assert.Equal(new[] { "abc", "acb", "bac", "bca", "cab", "cba" }, Solution.PermuteInThree("abc"));
        Assert.Equal(new[] { "ab", "ac", "ba", "bc", "ca", "cb" }, Solution.PermuteInCertainNumberList("abc", 2));
        Assert.Equal(new[] { "12", "13", "14", "23", "24", "34" }, Solution.FindCombinations("1234", 2));
        // 4! = 4·3·2·1 = 24.
        Assert.Equal(24, Solution.CalculateNumberOfPermutations(4));
    }

    [Fact]
    public void SolutionFailsafesAndTheArrayPermutation()
    {
        // The results pinned here are (4, 0) → 0, (2, 3) → 2, (1, 1) → 1 and (4, 2) → 12, which is
        // the ordered-pair count 4·3.
        Assert.Equal(new[] { 0, 2, 1, 12 }, new[] {
            Solution.CalculateNumberOfCombinations(4, 0), Solution.CalculateNumberOfCombinations(2, 3),
            Solution.CalculateNumberOfCombinations(1, 1), Solution.CalculateNumberOfCombinations(4, 2) });
        Assert.Equal(new[] { "ab", "ac", "ba", "bc", "ca", "cb" }, Solution.PermuteInCertainNumber("abc", 2));
        // A length past the input's gives back the input alone.
        Assert.Equal(new[] { "a" }, Solution.PermuteInCertainNumber("a", 3));
        // Asking for 3 from two digits yields one entry: "12" followed by three spaces.
        Assert.Equal(new[] { "12   " }, Solution.FindCombinations("12", 3));
        Assert.Equal(1, Solution.CalculateNumberOfPermutations(0));
        Assert.Empty(Solution.PermuteInThree("ab"));
    }
}
