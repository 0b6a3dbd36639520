/*
 * A calculator driven from the Inspector for checking quest-search numbers by hand. Ticking one of
 * the calculate_ flags makes the next Update run the matching routine, which logs its result and
 * clears its flag, so it runs once per tick. The routines count quest combinations per pool size
 * and score target_alignment against PM's alignment with a size term. They also measure the
 * distance between two alignments and the percentage difference between two id lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class calculateQuests : MonoBehaviour
{
    public PlayerModel PM;
    public bool calculate_fitness;
    public bool calculate_distance;
    public bool calculate_dif;
    public bool calculate_num_combos;
    public int num_quests;
    public int minQuestsPool = 2;
    public int questsPool = 22;
    public float[] target_alignment = new float[3];
    public List<int> target_combo = new List<int>();
    public float[] comparing_alignment = new float[3];
    public List<int> comparing_combo = new List<int>();

    public calculateQuests()
    {

    }

    // Factorial of a number (never less than 1)
    private double factorial(int number)
    {
        double result = 1d;
        for (int i = 1; i <= number; i++)
        {
            result *= i;
        }
        if (result <= 1d)
        {
            result = 1d;
        }
        return result;
    }

    // Number of combinations with at least two quests out of the pool
    private void calculateQuestsNum()
    {
        // Sums C(n, k) for k from 2 to n, which equals 2^n − n − 1. For example, n 4 gives 6 + 4 +
        // 1 = 11, and the default pool of 22 gives 4,194,281.
        double total = 0d;
        for (int k = 2; k <= questsPool; k++)
        {
            total += factorial(questsPool) / (factorial(k) * factorial(questsPool - k));
        }
        Debug.Log(total + " total possibilites for " + questsPool + " quests");
    }

    // Number of combinations for every pool size from the minimum up to the current pool
    private void calculateMultipleQuests()
    {
        // questsPool is overwritten on each pass because calculateQuestsNum reads it, and the last
        // pass sets it back to its starting value. If minQuestsPool is larger than that value, the
        // loop does nothing.
        int maxPool = questsPool;
        for (int pool = minQuestsPool; pool <= maxPool; pool++)
        {
            questsPool = pool;
            calculateQuestsNum();
        }
        calculate_num_combos = false;
    }

    // Fitness of the target combo against the player's alignment
    public void calculate_fitness_of_combo()
    {
        // Adds the Euclidean gap between target_alignment, in Diurnal, Synthetic, Nocturnal order,
        // and PM's alignment to a size term based on num_quests. For example, a gap of 0.5 with
        // three quests gives 0.5 + 1/9 ≈ 0.611, and one or no quests give Infinity.
        float fitness = 0.0f;
        float[] playerValues = new float[3];
        playerValues[0] = PM.playerAligment.GetAlignmentByType(Alignment.Type.Diurnal);
        playerValues[1] = PM.playerAligment.GetAlignmentByType(Alignment.Type.Synthetic);
        playerValues[2] = PM.playerAligment.GetAlignmentByType(Alignment.Type.Nocturnal);
        float[] diff = new float[3];
        diff[0] = target_alignment[0] - playerValues[0];
        diff[1] = target_alignment[1] - playerValues[1];
        diff[2] = target_alignment[2] - playerValues[2];
        float distance = Mathf.Sqrt(diff[0] * diff[0] + diff[1] * diff[1] + diff[2] * diff[2]);
        Debug.Log(distance);

        // Punish size 1 solutions
        if (num_quests <= 1)
        {
            fitness = Mathf.Infinity;
        }
        else
        {
            float premiumValue;
            if (num_quests <= 5)
            {
                premiumValue = 1.0f / Mathf.Pow(num_quests, 2.0f);
            }
            else
            {
                premiumValue = 1.0f / num_quests;
            }
            fitness = distance + premiumValue;
        }
        Debug.Log("Fitness is = " + fitness);
        calculate_fitness = false;
    }

    // Distance between the target and the comparing alignment
    public void calculate_distance_of_combos()
    {
        // This is a plain Euclidean distance; for example, (0, 0, 0) to (0.3, 0.4, 0) gives 0.5.
        float[] diff = new float[3];
        diff[0] = target_alignment[0] - comparing_alignment[0];
        diff[1] = target_alignment[1] - comparing_alignment[1];
        diff[2] = target_alignment[2] - comparing_alignment[2];
        float distance = Mathf.Sqrt(diff[0] * diff[0] + diff[1] * diff[1] + diff[2] * diff[2]);
        Debug.Log("Distance is = " + distance);
        calculate_distance = false;
    }

    // Percentage of difference between two quest combos
    public float Calculate_Difference_In_Combos(List<int> list_one, List<int> list_two)
    {
        // Counts equal pairs with the shorter list in the outer loop, so a repeated id counts once
        // per match. Similarity averages the match count over each list's size. For example,
        // [1,2,3] against [2,3,4,5] has 2 matches, giving (2/3 + 2/4) / 2 ≈ 0.583 and a 41.7%
        // difference. An empty list makes the result NaN.
        int size_one = list_one.Count;
        int size_two = list_two.Count;
        int matches = 0;
        float difference = 0.0f;
        if (size_one <= size_two)
        {
            for (int i = 0; i < size_one; i++)
            {
                for (int j = 0; j < size_two; j++)
                {
                    if (list_one[i] == list_two[j])
                    {
                        matches++;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < size_two; i++)
            {
                for (int j = 0; j < size_one; j++)
                {
                    if (list_two[i] == list_one[j])
                    {
                        matches++;
                    }
                }
            }
        }
        float frac_one = (float)matches / size_one;
        float frac_two = (float)matches / size_two;
        float similarity = Mathf.Abs(frac_one + frac_two) / 2.0f;
        difference = 1.0f - similarity;
        float percentage = difference * 100.0f;
        Debug.Log("Dif % is = " + percentage);
        calculate_dif = false;
        return percentage;
    }

    void Start()
    {

    }

    void Update()
    {
        // Checks every flag each frame, and the routines it calls reset their own flags.
        if (calculate_num_combos)
        {
            calculateMultipleQuests();
        }
        if (calculate_fitness)
        {
            calculate_fitness_of_combo();
        }
        if (calculate_distance)
        {
            calculate_distance_of_combos();
        }
        if (calculate_dif)
        {
            Calculate_Difference_In_Combos(target_combo, comparing_combo);
        }
    }
}
