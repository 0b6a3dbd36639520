/*
 * Builds a synthetic quest catalog for computational tests. FillQuestCatalog_FakeQuests appends
 * num_quests quests for each of num_levels levels, naming them from a counter that runs across all
 * levels. It passes each quest to FillStatsWithFakeData, which gives it either a banded or a
 * uniformly random alignment.
 */
using QuestSystem;
using System.Collections.Generic;
using UnityEngine;

public class FakeQuestGenerator : MonoBehaviour
{
    public FakeQuestGenerator()
    {

    }

    // Fill fake quest catalog based on level and quest num
    // DATA FEATURES --> 0 = 3 clusters; 1 = random
    public void FillQuestCatalog_FakeQuests(List<Quest> quest_catalog, int num_quests, int num_levels, int data_features, bool allopen = false)
    {
        // id_counter is never reset per level, so with 4 quests per level the second level starts
        // at QuestNum4. Quests are appended, so a catalog that already has entries keeps them.
        int id_counter = 0;
        // Loop trough levels and fill the number of quests per level gived
        for (int i = 0; i < num_levels; i++)
        {
            for (int k = 0; k < num_quests; k++)
            {
                Quest new_fake = new Quest();
                new_fake.essentials.name = "QuestNum" + id_counter;
                new_fake.essentials.level = i;
                // With allopen every quest is Available; otherwise only level 0 quests are
                // Available and later levels start Unavailable.
                if (allopen == true)
                {
                    new_fake.essentials.progress = Quest.Progress.Available;
                } else
                {
                    // If first level, then available
                    if (i == 0)
                    {
                        new_fake.essentials.progress = Quest.Progress.Available;
                    }
                    else
                    {
                        new_fake.essentials.progress = Quest.Progress.Unavailable;
                    }
                }
                new_fake.essentials.aligment = new Alignment();
                FillStatsWithFakeData(new_fake, data_features, num_quests, k);  // Each quest has a different aligment based on numquests (three cluster approach)
                // Add quest to catalog
                quest_catalog.Add(new_fake);
                // Increase counter
                id_counter++;
            }
        }
    }

    // Fill quest aligment with fake data - two optios, random / three clusters
    public void FillStatsWithFakeData(Quest quest_to_align, int data_features, int num_quests, int current_quest_num_in_lvl)
    {
        // Three fake data sets depending on the number of quest per lvl and data features
        if (data_features == 0) // Three Cluster
        {
            // Only data_features 0 selects the banded fill, and any other value, not only 1, gives
            // the random fill.
            ThreeClustersFill(quest_to_align, num_quests, current_quest_num_in_lvl);
        }
        else   // Random
        {
            RandomFill(quest_to_align);
        }
    }

    /// <summary>
    /// Splits the level's quest positions into three bands by integer division. For example,
    /// num_quests 10 gives third 3 and two-thirds 6, so the bands are positions 0–2, 3–5 and 6–9,
    /// with the remainder going to the last band. With fewer than 3 quests, third is 0 and every
    /// quest falls in the last band.
    /// </summary>
    private void ThreeClustersFill(Quest quest_to_align, int num_quests, int current_quest_num_in_lvl)
    {
        // Boundaries of each third of the level's quests
        int third_quests = num_quests / 3;
        int two_thirds_quests = third_quests * 2;
        // Depending on which third of list we are currently filling, fill with one type or other
        float diurnalValue;
        float synthValue;
        float nocturnalValue;
        // Each band draws one value from the high range 0.3–1.0 and the other two from low ranges
        // that reach 0.5 or 0.6, so the bands overlap between 0.3 and 0.6.
        if (current_quest_num_in_lvl < third_quests)
        {
            // One third - Diurnal
            diurnalValue = UnityEngine.Random.Range(0.3f, 1.0f);
            synthValue = UnityEngine.Random.Range(0.0f, 0.5f);
            nocturnalValue = UnityEngine.Random.Range(0.0f, 0.5f);
        }
        else if (third_quests <= current_quest_num_in_lvl && current_quest_num_in_lvl < two_thirds_quests)
        {
            // Two thirds - Synthetic
            diurnalValue = UnityEngine.Random.Range(0.0f, 0.6f);
            synthValue = UnityEngine.Random.Range(0.3f, 1.0f);
            nocturnalValue = UnityEngine.Random.Range(0.0f, 0.6f);
        }
        else
        {
            // Three thirds - Nocturnal
            diurnalValue = UnityEngine.Random.Range(0.0f, 0.5f);
            synthValue = UnityEngine.Random.Range(0.0f, 0.5f);
            nocturnalValue = UnityEngine.Random.Range(0.3f, 1.0f);
        }
        // Fill
        quest_to_align.essentials.aligment.SetAlignmentFirm(diurnalValue, synthValue, nocturnalValue);
    }

    private void RandomFill(Quest quest_to_align)
    {
        float diurnalValue;
        float synthValue;
        float nocturnalValue;
        // Each axis is drawn on its own from 0.0–1.0, with no band structure.
        diurnalValue = UnityEngine.Random.Range(0.0f, 1.0f);
        synthValue = UnityEngine.Random.Range(0.0f, 1.0f);
        nocturnalValue = UnityEngine.Random.Range(0.0f, 1.0f);
        // Fill
        quest_to_align.essentials.aligment.SetAlignmentFirm(diurnalValue, synthValue, nocturnalValue);
    }


}
