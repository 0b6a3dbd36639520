/*
 * Compares quest combinations as unordered multisets, and checks whether any individual in a
 * population already proposes a given combination.
 */
using System.Collections.Generic;
using UnityEngine;
using QuestSystem;

public class CheckForDuplicates : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public bool AreCombosEqual(List<QuestEssentials> comboA, List<QuestEssentials> comboB) {
        return UnorderedEqual(comboA, comboB);
    }

    /// <summary>
    /// Scans the population in order and returns at the first individual whose ProposedQuests
    /// match. An empty population gives false.
    /// </summary>
    public bool IsComboOnPop(List<Individual> pop, List<QuestEssentials> comboA) {

      foreach(Individual ind in pop) {
        if(AreCombosEqual(ind.ProposedQuests, comboA)) {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Counts each element of comboA in a dictionary, then decrements for each element of comboB,
    /// failing on an element that is unknown or already used up. With A,A,B against A,B,B the
    /// second B finds a count of 0 and returns false. Keys match through QuestEssentials' own
    /// equality and hash code.
    /// </summary>
    private static bool UnorderedEqual(List<QuestEssentials> comboA, List<QuestEssentials> comboB)
    {
        if (comboA.Count != comboB.Count) {
            return false;
        }

        Dictionary<QuestEssentials, int> counts = new Dictionary<QuestEssentials, int>();

        foreach (QuestEssentials ess in comboA) {
            int count;
            if (counts.TryGetValue(ess, out count)) {
                counts[ess] = count + 1;
            }
            else {
                counts.Add(ess, 1);
            }
        }

        foreach (QuestEssentials ess in comboB) {
            int count;

            if (counts.TryGetValue(ess, out count)) {
              
              if (count == 0) {
                  return false;
              }

              counts[ess] = count - 1;

            }
            else {
              return false;
            }

        }

        foreach (int count in counts.Values) {
            if (count != 0) {
              return false;
            }
        }

        return true;
    }

}
