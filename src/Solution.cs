/*
 * Static helpers that list quest selections written as strings with one character per quest.
 * PermuteInThree lists ordered triples. PermuteInCertainNumber and its List variant build ordered
 * selections recursively by removing one character and prefixing it. FindCombinations builds
 * order-preserving selections by recursing on the remaining suffix, and DoIt logs the selections
 * of five characters out of nine.
 */
using System.Collections.Generic;
using UnityEngine;

// Class to find all permutation of a given three quest combination
public class Solution
{

    public Solution()
    {

    }

    // Debug public
    public static List<string> PermuteInThree(string target)
    {
        // Picks three distinct positions in every order, so a string of length n gives n(n−1)(n−2)
        // strings; for example, "abc" gives 6. Strings shorter than 3 give an empty list, and
        // repeated characters produce repeated strings.
        List<string> list = new List<string>();
        int strlen = target.Length;
        string perm = string.Empty;

        for (int i = 0; i < strlen; i++)
        {
            perm = string.Empty;
            for (int j = 0; j < strlen; j++)
            {
                if (j != i)
                {
                    for (int z = 0; z < strlen; z++)
                    {
                        if (z != j && z != i)
                        {
                            perm = string.Empty + target[i] + target[j] + target[z];
                            list.Add(perm);
                        }
                    }
                }
            }
        }


        return list;
    }

    // Static math funcs
    public static int CalculateNumberOfPermutations(int size)
    {
        // Returns size!, for example 24 for 4; from 13 upward the result no longer fits in an int.
        if (size <= 1)
        {
            return 1;
        }

        int result = size;
        while (size > 1)
        {
            size--;
            result *= size;
        }

        return result;
    }

    public static int CalculateNumberOfCombinations(int listSize, int combinationSize)
    {
        /// Failsafe - because if combinationSize is or equal zero, then len is zero, num of combos is zero. similary if combinationSize == 0 we shouldnt have results
        if (combinationSize <= 0)
        {
            return 0;
        }
        /// Failsafe if len is equal or less than combinationSize, then number of combos is the len
        if (listSize < combinationSize)
        {
            return listSize;
        }
        /// Failsafe to return just 1 combination if input or calculated number is 1
        if (listSize <= 1)
        {
            return 1;
        }

        // Multiplies listSize by the next combinationSize − 1 smaller values, giving combinationSize
        // factors; for example, (4, 2) gives 4 × 3 = 12.
        int result = listSize;
        while (combinationSize > 1)
        {
            listSize--;
            result *= listSize;
            combinationSize--;
        }

        return result;
    }

    /// So this solution was able to find the answer for a certain chars per combination, but cant return all the possiblities - backup solution
    public static string[] PermuteInCertainNumber(string stringToPermute, int charsPerCombination)
    {
        int len = stringToPermute.Length;
        int numberOfCombinations = CalculateNumberOfCombinations(len, charsPerCombination);
        string[] result = new string[numberOfCombinations];

        if (len > 1)
        {
            for (int index = 0; index < len; index++)
            {
                if (charsPerCombination > 1)
                {
                    string[] permutedArray = PermuteInCertainNumber(stringToPermute.Remove(index, 1), charsPerCombination - 1);
                    for (int j = 0; j < permutedArray.Length; j++)
                    {
                        // For example, "abc" with 2 sizes the array at 6 and recurses on "bc",
                        // "ac" and "ab" with 1. Each prefixed pair goes to slot index × (len − 1)
                        // + j, giving ab, ac, ba, bc, ca, cb.
                        result[index * (len - 1) + j] = stringToPermute[index] + permutedArray[j];
                    }
                }
                else
                {
                    result[index] = string.Empty + stringToPermute[index];
                }
            }
        }
        else
        {
            // A one-character string is returned as it is, whatever charsPerCombination is.
            result[0] = stringToPermute;
        }
        
        return result;
    }

    /// SO this solution worked to get all combinations for two and three numbers, but not for four. since num char is not len, combos go missing
    public static List<string> PermuteInCertainNumberList(string stringToPermute, int charsPerCombination)
    {
        // Uses the same recursion without preset slots: each level removes one character and
        // prefixes it, so "abc" with 2 yields ab, ac, ba, bc, ca, cb.
        int len = stringToPermute.Length;
        List<string> result = new List<string>();

        if (len > 1)
        {
            for (int index = 0; index < len; index++)
            {
                if (charsPerCombination > 1)
                {
                    List<string> permutedList = PermuteInCertainNumberList(stringToPermute.Remove(index, 1), charsPerCombination - 1);
                    foreach (string s in permutedList)
                    {
                        result.Add(string.Empty + stringToPermute[index] + s);
                    }
                }
                else
                {
                    result.Add(string.Empty + stringToPermute[index]);
                }
            }
        }
        else
        {
            result.Add(stringToPermute);
        }

        return result;
    }


    public static List<string> FindCombinations(string stringToPermute, int charsPerCombination)
    {
        List<string> result = new List<string>();
        // When more characters are asked for than the string has, it is padded with one space per
        // requested character and returned as the only entry.
        if (charsPerCombination > stringToPermute.Length)
        {
            while (charsPerCombination > 0)
            {
                stringToPermute = stringToPermute + " ";
                charsPerCombination--;
            }
            result.Add(stringToPermute);
        }
        else if (stringToPermute.Length > 1)
        {
            // index stops at length − charsPerCombination so that enough characters remain after
            // it. Recursing on the suffix keeps the original order, so "1234" with 2 gives 12, 13,
            // 14, 23, 24, 34.
            for (int index = 0, end = stringToPermute.Length - charsPerCombination; index <= end; index++)
                if (charsPerCombination > 1)
                {
                    var permutedList = FindCombinations(stringToPermute.Substring(index + 1), charsPerCombination - 1);
                    foreach (var sub_combination in permutedList)
                    {
                        result.Add(string.Empty + stringToPermute[index] + sub_combination);
                    }
                }
                else
                    result.Add(string.Empty + stringToPermute[index]);
        }
        else
        {
            result.Add(stringToPermute);
        }
        return result;
    }


    public static void DoIt()
    {
        Debug.Log("Testing");

        // Choosing five characters out of nine gives 126 entries.
        var result = FindCombinations("123456789", 5);
        Debug.Log("Test result has " + result.Count + " combinations");
        foreach (string r in result)
        {
            Debug.Log(r);
        }
    }
}
