/*
 * Scores a candidate quest set for the genetic algorithm against the player's three-axis
 * alignment. Construct unpacks a chromosome made of an int id and a List<QuestEssentials>. It then
 * looks up PM and tests on the DRAMA MANAGER object and averages the quests' alignments into
 * TotalAligment. One of the fitness methods then writes fitness, which is a distance, so a smaller
 * value means closer to the player, and sets of one or no quests get Infinity. True_Fitness can
 * also divide by a niche count taken over the population, and DeepCopy clones an individual under
 * a fresh id from GA.individual_id_counter.
 */
using System.Collections.Generic;
using UnityEngine;
using QuestSystem;

[System.Serializable]
public class Individual {
    // This class represents an individual with the genome translation
    public float fitness;
    /// <summary>
    /// NicheCount compares this to skip the individual itself, so ids must be unique within a
    /// population or two members skip each other.
    /// </summary>
    public int id;
    public int size;
    public object[] genes;
    public PlayerModel PM;
    public DramaManager DM;
    public GA_Tests tests;
    /// <summary>
    /// After Construct this is the same list object held in genes[1], not a copy of it.
    /// </summary>
    public List<QuestEssentials> ProposedQuests = new List<QuestEssentials>();
    public Alignment TotalAligment = new Alignment();

    // Constructor
    public Individual()
    {

    }

    // Deep copy method
    public Individual DeepCopy()
    {
        Individual other = new Individual();
        other.fitness = this.fitness;
        // A copy takes the next shared id instead of the source's, so NicheCount treats the
        // original and the copy as two different individuals.
        other.id = GA.individual_id_counter;
        GA.individual_id_counter++;
        other.size = this.size;
        // The copy gets its own list filled with the source's elements, so adding or removing
        // quests in one list leaves the other unchanged.
        foreach (QuestEssentials q in this.ProposedQuests)
        {
            other.ProposedQuests.Add(q);
        }
        other.TotalAligment.SetAlignment(this.TotalAligment.GetAlignmentByType(Alignment.Type.Diurnal), this.TotalAligment.GetAlignmentByType(Alignment.Type.Synthetic), this.TotalAligment.GetAlignmentByType(Alignment.Type.Nocturnal));
        // genes, PM and DM are assigned by reference, and tests is not carried over to the copy.
        other.genes = this.genes;
        other.PM = this.PM;
        other.DM = this.DM;
        return other;
    }

    // Constructor method for an individual - therefore constructs the genes and other features from a chromossome
    public void Construct(object[] genes)
    {
        // All three lookups need a GameObject named exactly "DRAMA MANAGER" that carries these
        // components, and Construct must run before any fitness method because those methods read
        // PM or tests.
        PM = GameObject.Find("DRAMA MANAGER").GetComponent<PlayerModel>();
        DM = GameObject.Find("DRAMA MANAGER").GetComponent<DramaManager>();
        tests = GameObject.Find("DRAMA MANAGER").GetComponent<GA_Tests>();
        fitness = 0.0f;
        // SGet genes
        id = (int)genes[0];
        ProposedQuests = (List<QuestEssentials>)genes[1];
        size = ProposedQuests.Count;
        // Calculate general quest aligment
        float[] list3f = new float[3];
        list3f = CalculateTotalAligment(ProposedQuests);
        TotalAligment.SetAlignment(list3f[0], list3f[1], list3f[2]);
    }

    // Calculate general quest aligment
    public float[] CalculateTotalAligment(List<QuestEssentials> SetOfQuests)
    {
        // Takes the mean of each axis over the quests, in Diurnal, Synthetic, Nocturnal order; for
        // example, two quests with Diurnal 0.2 and 0.6 give 0.4. An empty list divides 0 by 0 and
        // yields NaN in every slot.
        float[] AlignmentValues = new float[3];  // Three dims/types of aligment
        int num_of_quests = SetOfQuests.Count;
        for (int i = 0; i < num_of_quests; i++)
        {
            AlignmentValues[0] += SetOfQuests[i].aligment.GetAlignmentByType(Alignment.Type.Diurnal);
            AlignmentValues[1] += SetOfQuests[i].aligment.GetAlignmentByType(Alignment.Type.Synthetic);
            AlignmentValues[2] += SetOfQuests[i].aligment.GetAlignmentByType(Alignment.Type.Nocturnal);
        }
        AlignmentValues[0] = AlignmentValues[0] / num_of_quests;
        AlignmentValues[1] = AlignmentValues[1] / num_of_quests;
        AlignmentValues[2] = AlignmentValues[2] / num_of_quests;

        return AlignmentValues;
    }

    // Update fitness method
    public void Update_Fitness(float new_fit)
    {
        fitness = new_fit;
    }

    /// <summary>
    /// For each quest it averages the absolute gap to the player on each axis, then averages those
    /// values over the whole set. For example, quest (0.2, 0.5, 0.8) against player (0.5, 0.5, 0.5)
    /// gives (0.3 + 0 + 0.3) / 3 = 0.2. An empty set gives NaN.
    /// </summary>
    public float CalculateRegimentDistance(List<QuestEssentials> SetOfQuests)
    {
        float[] PlayerAligmentValues = new float[3];
        PlayerAligmentValues[0] = PM.playerAligment.GetAlignmentByType(Alignment.Type.Diurnal);
        PlayerAligmentValues[1] = PM.playerAligment.GetAlignmentByType(Alignment.Type.Synthetic);
        PlayerAligmentValues[2] = PM.playerAligment.GetAlignmentByType(Alignment.Type.Nocturnal);
        float total_mean = 0.0f;  // Distance from center from regiment
        List<float> list_of_means = new List<float>();  // Used to calculate variance
        foreach (QuestEssentials q in SetOfQuests)
        {
            // X Y Z distance from center
            float[] individualsQuestDist = new float[3];  // Three dims/types of diff
            individualsQuestDist[0] = Mathf.Abs(q.aligment.typeValues[0] - PlayerAligmentValues[0]);
            individualsQuestDist[1] = Mathf.Abs(q.aligment.typeValues[1] - PlayerAligmentValues[1]);
            individualsQuestDist[2] = Mathf.Abs(q.aligment.typeValues[2] - PlayerAligmentValues[2]);
            // abs sum distance / 3
            float quest_mean = (individualsQuestDist[0] + individualsQuestDist[1] + individualsQuestDist[2]) / 3;
            total_mean += quest_mean;
            list_of_means.Add(quest_mean);
        }
        // Divide by num of quests
        total_mean = total_mean / SetOfQuests.Count;
        return total_mean;
    }

    /// <summary>
    /// Returns the square root of the mean squared deviation from meanValue; for example, [0.1,
    /// 0.3] around 0.2 gives sqrt(0.01) = 0.1. An empty list gives NaN.
    /// </summary>
    public float CalculateVariance(List<float> listWithMeans, float meanValue)
    {
        int size = listWithMeans.Count;
        float sum = 0.0f;
        for (int i = 0; i < size; i ++)
        {
            sum += (listWithMeans[i] - meanValue) * (listWithMeans[i] - meanValue);
        }
        float variance = Mathf.Sqrt((sum / size));
        return variance;
    }

    // Calculate fitness method (objective function)
    public void Fitness_Calculation(float minDist, float shareInf, List<Individual> pop, bool use_sharing)
    {
        // Punish size 1 solutions
        if (ProposedQuests.Count <= 1)
        {
            // For two or more quests, fitness is the mean regiment distance times max(1, 3 -
            // count) cubed. That factor is 1 for every such count: 2 quests give max(1, 1) and 4
            // quests give max(1, -1). So fitness equals the mean distance.
            fitness = Mathf.Infinity;
        }
        else
        {
            // Pseudo exponential size based fitness (eg. i want 3 individuals, so 2 has 1 delta means false, 1 has 2 delta means false, 3 has 0 delta)
            float sizeBasedSol = Mathf.Max(1, (3 - ProposedQuests.Count));
            // Mean distance of the quest aligments to the regiment
            float varianceMean = CalculateRegimentDistance(ProposedQuests);
            // Exponential for size based dist
            fitness = varianceMean * Mathf.Pow(sizeBasedSol, 3.0f);
        }
    }

    // Calculate sharing function by calculating the distance in between two individuals in features space (quest ids basically)
    private float NicheCount(List<Individual> pop, float minDist, float shareInf)
    {
        // Counts the individual itself as 1 and adds SharingFunction over every other member of pop,
        // matched by id, so the result is 1 when no other individual is closer than minDist.
        float sum = 1;
        foreach(Individual i in pop)
        {
            if(i.id != this.id)
            {
                sum += SharingFunction(i, minDist, shareInf);
            }
        }
        return sum;
    }

    private float SharingFunction(Individual ind, float minDist, float shareInf)
    {
        // The distance comes from tests.CalculateDifTwoIndi on the two quest lists. At or beyond
        // minDist the share is 0, and below it the share is 1 - dist^shareInf; for example, dist
        // 0.5 with shareInf 2 gives 0.75.
        float dist = tests.CalculateDifTwoIndi(this.ProposedQuests, ind.ProposedQuests);
        if (dist >= minDist)
        {
            return 0.0f;
        }
        return (1.0f - Mathf.Pow(dist, shareInf));
    }

    // METHOD 2
    public void FitnessSharingModification(float minDist, float shareInf, List<Individual> pop)
    {
        // Sh stays 1 unless the population distance is at most minDist, and then it becomes dist *
        // shareInf. For example, dist 0.2 and shareInf 2 give Sh 0.4, which turns fitness 1.0 into
        // 2.5. A distance of 0 makes Sh 0, so the division gives Infinity, or NaN if fitness is 0.
        float dist = tests.Calculate_Diff_IndVsPop(pop, this);
        float Sh = 1.0f;
        if (dist <= minDist)
        {
            Sh = dist * shareInf;
        }
        this.fitness = this.fitness / Sh;
    }


    // METHOD 1
    public void True_Fitness(float minDist, float shareInf, List<Individual> pop, bool use_sharing)
    {
        // Calculate total individual alignment
        float[] list3f = new float[3];
        // TotalAligment is rebuilt from the current quests before the distance is taken, so it
        // matches ProposedQuests even after they change.
        list3f = CalculateTotalAligment(ProposedQuests);
        TotalAligment.SetAlignment(list3f[0], list3f[1], list3f[2]);

        // Calculate real fitness
        // Calculate diference between subject's and regiment's alignment
        float[] coordA = new float[3];
        coordA[0] = TotalAligment.GetAlignmentByType(Alignment.Type.Diurnal);
        coordA[1] = TotalAligment.GetAlignmentByType(Alignment.Type.Synthetic);
        coordA[2] = TotalAligment.GetAlignmentByType(Alignment.Type.Nocturnal);
        float[] coordB = new float[3];
        coordB[0] = PM.playerAligment.GetAlignmentByType(Alignment.Type.Diurnal);
        coordB[1] = PM.playerAligment.GetAlignmentByType(Alignment.Type.Synthetic);
        coordB[2] = PM.playerAligment.GetAlignmentByType(Alignment.Type.Nocturnal);
        float[] coordR = new float[3];
        coordR[0] = coordA[0] - coordB[0];
        coordR[1] = coordA[1] - coordB[1];
        coordR[2] = coordA[2] - coordB[2];
        // This is the Euclidean distance between the set's mean alignment and the player's; for
        // example, (0.4, 0.6, 0.2) against (0.4, 0.2, 0.5) gives sqrt(0 + 0.16 + 0.09) = 0.5.
        float fitnessTest = Mathf.Sqrt(coordR[0] * coordR[0] + coordR[1] * coordR[1] + coordR[2] * coordR[2]);

        // Punish size 1 solutions
        if (ProposedQuests.Count <= 1)
        {
            fitness = Mathf.Infinity;
        }
        else
        {
            // Pseudo linear
            float premiumValue;
            if (ProposedQuests.Count >= 5)
            {
                // From five quests upward the added term is 1/count², for example 0.04 for five
                // quests.
                premiumValue = 1.0f / Mathf.Pow(ProposedQuests.Count, 2.0f);
            }
            else
            {
                premiumValue = 1.0f / ProposedQuests.Count;
            }

            fitness = fitnessTest + premiumValue;
        }

        // Check if sharing if on
        if (use_sharing)
        {
            // Sh is the niche count, at least 1 for the individual itself, so an individual with no
            // other within minDist keeps its fitness.
            float Sh = NicheCount(pop, minDist, shareInf);
            fitness = fitness / Sh;
        }
    }

    // Exact value fitness
    public void Fitness_Calculation_Exact()
    {
        // Calculate total individual alignment
        float[] list3f = new float[3];
        // Takes the same distance as True_Fitness without the size term or sharing, so for two or
        // more quests fitness is exactly the Euclidean gap.
        list3f = CalculateTotalAligment(ProposedQuests);
        TotalAligment.SetAlignment(list3f[0], list3f[1], list3f[2]);

        // Calculate real fitness
        // Calculate diference between subject's and regiment's alignment
        float[] coordA = new float[3];
        coordA[0] = TotalAligment.GetAlignmentByType(Alignment.Type.Diurnal);
        coordA[1] = TotalAligment.GetAlignmentByType(Alignment.Type.Synthetic);
        coordA[2] = TotalAligment.GetAlignmentByType(Alignment.Type.Nocturnal);
        float[] coordB = new float[3];
        coordB[0] = PM.playerAligment.GetAlignmentByType(Alignment.Type.Diurnal);
        coordB[1] = PM.playerAligment.GetAlignmentByType(Alignment.Type.Synthetic);
        coordB[2] = PM.playerAligment.GetAlignmentByType(Alignment.Type.Nocturnal);
        float[] coordR = new float[3];
        coordR[0] = coordA[0] - coordB[0];
        coordR[1] = coordA[1] - coordB[1];
        coordR[2] = coordA[2] - coordB[2];
        float fitnessTest = Mathf.Sqrt(coordR[0] * coordR[0] + coordR[1] * coordR[1] + coordR[2] * coordR[2]);

        // Punish size 1 solutions
        if (ProposedQuests.Count <= 1)
        {
            fitness = Mathf.Infinity;
        }
        else
        {
            fitness = fitnessTest;
        }
    }
}
