/*
 * Evolves sets of quests with a genetic algorithm, where lower fitness counts as better. Start
 * finds the drama manager's components and the GA_Tests component. A seeding method then fills the
 * population, and RunGA_WithSpecies runs the generations. Each generation recomputes the
 * shared-fitness scores against the current population and sorts them ascending, so index 0 is the
 * best. It then passes statistics to GA_Tests, keeps that best individual as an elite, and breeds
 * the rest by crossover and mutation, dropping children whose quest set is already in the new
 * population. RunGA with CreateNewPopulation is a second loop with no elite, fixed-length
 * crossover and log files on disk.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using QuestSystem;

public class GA : MonoBehaviour
{
    /// <summary>
    /// Source of Individual ids, read when each Individual is constructed and then incremented.
    /// Being static, it is shared by every GA component and is reset to zero in Start.
    /// </summary>
    public  static int individual_id_counter = 0;
    
    /// <summary>
    /// After each ascending sort, entry 0 holds the lowest fitness, which the rest of the class
    /// treats as the best individual.
    /// </summary>
    public List<Individual> population = new List<Individual>();

    /// <summary>
    /// Both references are looked up in Start on the object named "DRAMA MANAGER", so no GA method
    /// that uses them works before Start has run.
    /// </summary>
    DramaManager DM;
    CheckForDuplicates DuplicateScript;
    /// <summary>
    /// Both rates are compared with the same random draw in CreateNewPopulation_WithSpecies. With
    /// 0.8 and 0.1, a draw of 0.05 does both crossover and mutation, 0.5 does crossover only, and
    /// 0.9 does neither, so that pass of the loop adds nothing.
    /// </summary>
    public float CrossoverRate ;
    public float MutationRate ;

    /// <summary>
    /// RunGA_WithSpecies loops from 0 through NumGenerations inclusive: NumGenerations breeding
    /// steps followed by one last evaluation.
    /// </summary>
    public int NumGenerations; //generations
    public int PopulationSize; //Population size
    /// <summary>
    /// Clamped to the population size inside the tournament methods, so a large value just turns
    /// the tournament into a search of the whole list.
    /// </summary>
    public int tournamentSize;
    /// <summary>
    /// Replaced in Start by the drama manager's CombinationSize. In this class it is only written
    /// into the log lines.
    /// </summary>
    public int SetSize; // Set size

    public int NumQuests;   

    //Fitness log
    float bestFitness = 3000;
    float worseFitness = -30000;

    //Speciation params
    public float MinDistanceForSharing;
    /// <summary>
    /// The sharing distance and influence are passed straight to Individual.Fitness_Calculation.
    /// NumPerSpecies caps how many individuals of each set size StartPop_DifferentSpecies creates.
    /// </summary>
    public float ShareInfluence;
    public int NumPerSpecies;


    //TESTS
    public int seed = 42;
    /// <summary>
    /// Test counters: the better_ counters count comparisons where a child beat a parent, and the
    /// _num counters count children produced by each operator. RunGA_WithSpecies resets all four.
    /// </summary>
    public int better_children_xover;
    int xover_num;
    public int better_children_mut;
    int mut_num;

    GA_Tests test;

    /// <summary>
    /// Sets up the shared state at the start, before any seeding or run method uses DM,
    /// DuplicateScript or test.
    /// </summary>
    void Start()
    {
        individual_id_counter = 0;
        DM = GameObject.Find("DRAMA MANAGER").GetComponent<DramaManager>();
        DuplicateScript = GameObject.Find("DRAMA MANAGER").GetComponent<CheckForDuplicates>();
        test = gameObject.GetComponent<GA_Tests>();
        SetSize = DM.CombinationSize;
    }
    /// <summary>
    /// Replaces the inspector values for a test run. Call it before seeding, because
    /// StartPop_DifferentSpecies reads NumPerSpecies and PopulationSize.
    /// </summary>
    public void SetParamForTests(float xRate, float mutRate, float minDistSharing, float sharingInfluence, int tourSize, int nGen, int popSize, int numPerSpecies)
    {
        this.CrossoverRate = xRate;
        this.MutationRate = mutRate;
        this.MinDistanceForSharing = minDistSharing;
        this.ShareInfluence = sharingInfluence;
        this.tournamentSize = tourSize;
        this.NumGenerations = nGen;
        this.PopulationSize = popSize;
        this.NumPerSpecies = numPerSpecies;

    }

    /// <summary>
    /// Builds "species" by set size. The outer index is the number of quests per individual, and
    /// each size gets up to NumPerSpecies individuals until PopulationSize is reached. With 6
    /// quests, NumPerSpecies 3 and PopulationSize 10, sizes 2, 3 and 4 get three each and size 5
    /// gets one.
    /// </summary>
    public List<Individual> StartPop_DifferentSpecies(List<QuestEssentials> availableQuests)
    {
        population.Clear();

        for(int i = 2; i < availableQuests.Count; i++)      // a atribuir outro valor
        {
            for(int j = 0; j < NumPerSpecies; j++)
            {
                if (population.Count < PopulationSize)
                {
                    Individual newInd = new Individual();
                    // The outer loop keeps i below availableQuests.Count, so RandomQuestPicker can
                    // always find i distinct quests and stops.
                    object[] value = { individual_id_counter++, RandomQuestPicker(i, availableQuests) };
                    newInd.Construct(value);
                    population.Add(newInd);
                }
                else
                    break;
            }

        }

        // Fitness is computed only after the population is complete, because the sharing term
        // compares each individual with the whole list.
        foreach (Individual ind in population)
        {
            ind.Fitness_Calculation(MinDistanceForSharing, ShareInfluence, population, true);
        }

        population.Sort(delegate (Individual x, Individual y)
        {
            return x.fitness.CompareTo(y.fitness);
        });

        // Passes this run's parameters and quest count to the test component before the
        // generations start.
        test.fill_Stats(NumGenerations, PopulationSize, CrossoverRate, MutationRate, tournamentSize, availableQuests.Count);
        return population;
    }

    /// <summary>
    /// Every individual gets exactly 5 random distinct quests. The list is appended to without
    /// clearing, and no fitness is computed here; RunGA_WithSpecies does that at the top of each
    /// generation. Needs at least 5 distinct quests, or RandomQuestPicker never returns.
    /// </summary>
    public List<Individual> StartPop_SameSpecies(List<QuestEssentials> availableQuests)
    {
        for (int i = 0; i < PopulationSize; i++)
        {
            Individual newInd = new Individual();
            object[] value = { individual_id_counter++, RandomQuestPicker(5, availableQuests) };
            newInd.Construct(value);
            population.Add(newInd);
        }
        
        return population;
    }
   
    /// <summary>
    /// Returns the best individual of the last evaluated generation, after handing all
    /// per-generation statistics to GA_Tests.
    /// </summary>
    public Individual RunGA_WithSpecies()
    {
        better_children_xover = 0;
        better_children_mut = 0;
        xover_num = 0;
        mut_num = 0;

        List<float> best_fit_list = new List<float>();
        List<float> average_fit_list = new List<float>();
        List<float> diversity_list = new List<float>();
        List<float> diversity_error_list = new List<float>();
        List<float> diversity_median_list = new List<float>();
        List<float> indi_size_list = new List<float>();
        List<Individual> best_list = new List<Individual>();
        List<Individual> worst_list = new List<Individual>();

        // Loop over Num Generations
        for (int i = 0; i <= NumGenerations; i++)
        {

            //Fitness Calculation and sorting of the population
            foreach (Individual ind in population)
            {
                // Recomputed every generation, including for the carried-over elite, because
                // shared fitness depends on which individuals are present now.
                ind.Fitness_Calculation(MinDistanceForSharing, ShareInfluence, population, true);
            }

            population.Sort(delegate (Individual x, Individual y)
            {
                return x.fitness.CompareTo(y.fitness);
            });

            // record this generation's statistics
            best_fit_list.Add(population[0].fitness);
            // Each generation appends one value to each statistics list, so every list ends with
            // NumGenerations + 1 entries.
            average_fit_list.Add(population.Average(ind => ind.fitness));
            // The three values are stored as the diversity mean, its standard error and its
            // median, in that order.
            float[] diversity = test.Mean_N_StandardErrorDiversityForPop(population);
            diversity_list.Add(diversity[0]);
            diversity_error_list.Add(diversity[1]);
            diversity_median_list.Add(diversity[2]);
            indi_size_list.Add(test.AverageIndividualSize(population));
            best_list.Add(population[0]);
            worst_list.Add(population[population.Count - 1]);

            // pick best and save in a structure
            Individual Elit = population[0];

            Individual Elitist = Elit.DeepCopy();

            //at the last generation just find the best
            if (i < NumGenerations)
            {
                // The elite is taken out before breeding so that selection and mutation draw only
                // from the others. It is then put back unchanged at index 0 of the new population.
                population.RemoveAt(0);
                // Create new population
                List<Individual> newPop = new List<Individual>();
                int children_added = 0;

                // Selection reads the remaining old population. The new list only gathers children
                // and is the one used for the duplicate check.
                children_added += CreateNewPopulation_WithSpecies(population, newPop, CrossoverRate, PopulationSize);
                newPop.Insert(0, Elit); // placing elitist in front of pop
                children_added++;
                
                //Replace old Pop
                population = newPop;

            }

        }
        
        // Hands over the per-generation lists and the operator counters, then the best and worst
        // individual of each generation, then the winning quest set.
        test.GatherGenInfo(best_fit_list, average_fit_list, diversity_list, diversity_error_list, diversity_median_list, indi_size_list, better_children_xover, xover_num, better_children_mut, mut_num);
        test.EndRun(best_list, worst_list);

        test.LevelLog(population[0].ProposedQuests);
        return population[0];
    }

    /// <summary>
    /// Loops until at least pop_size children have been admitted, and returns how many were added.
    /// One pass can add up to three, so with pop_size 10 and 9 already added, a pass that admits
    /// all three ends at 12. Rejected duplicates are not counted, so the loop keeps drawing until
    /// enough unique sets appear.
    /// </summary>
    public int CreateNewPopulation_WithSpecies(List<Individual> oldpop, List<Individual> newpop, float XRate, int pop_size)
    {
        int children_added = 0;

        while (children_added < pop_size)
        {
            float r = UnityEngine.Random.Range(0.0f, 1.0f);


            if (r <= XRate)
            {

                // pick mates with Tournament selection with best individual
                Individual parent_one = Tournament_Selection(oldpop, tournamentSize, true);
                Individual parent_two = Tournament_Selection(oldpop, tournamentSize, true);


                // select random k points  
                Individual child_one = Crossover_MultiSpecies(parent_one, parent_two);
                Individual child_two = Crossover_MultiSpecies(parent_two, parent_one);

                //Test Time
                CheckChildrenVsParents(parent_one, child_one, 0);
                CheckChildrenVsParents(parent_two, child_one, 0);
                CheckChildrenVsParents(parent_one, child_two, 0);
                CheckChildrenVsParents(parent_two, child_two, 0);

                // Uniqueness is checked only against children already in the new population, not
                // against the old one.
                if (!DuplicateScript.IsComboOnPop(newpop, child_one.ProposedQuests))
                {
                    newpop.Add(child_one);
                    children_added++;
                }

                if (!DuplicateScript.IsComboOnPop(newpop, child_two.ProposedQuests))
                {
                    newpop.Add(child_two);
                    children_added++;
                }

                // Counts both children produced, whether or not they passed the duplicate check.
                xover_num += 2;
            }

            // Uses the same draw r as the crossover test above, so mutation happens here only when
            // r is at or below MutationRate.
            if (r <= MutationRate)
            {
                // pick indiviual randomly without replacement
                Individual parent = PickRandomIndividual(oldpop);


                Individual child = Mutation_WithSpecies(parent);


                //CheckChildrenVsParents
                CheckChildrenVsParents(parent, child, 1);


                if (!DuplicateScript.IsComboOnPop(newpop, child.ProposedQuests))
                {
                    newpop.Add(child);
                    children_added++;
                }

                mut_num++;
            }

        }
        return children_added;

    }

    /// <summary>
    /// Evaluates the child against the class's population field, which during RunGA_WithSpecies is
    /// the old population without its elite. A strictly lower fitness counts as an improvement.
    /// operatorType 0 means crossover and any other value means mutation.
    /// </summary>
    private void CheckChildrenVsParents(Individual parent, Individual child, int operatorType = 0)
    {
        child.Fitness_Calculation(MinDistanceForSharing, ShareInfluence, population, true);

        if (child.fitness < parent.fitness)
        {
            if (operatorType == 0)
                better_children_xover++;
            else
            {
                better_children_mut++;
            }

        }

    }

    

    /// <summary>
    /// == on two lists compares references, so this finds a match only when the child holds the
    /// same list object as an individual in pop.
    /// </summary>
    private bool DetectDuplicate(List<Individual> pop, Individual child)
    {
        foreach (Individual ind in pop)
        {
            if (ind.ProposedQuests == child.ProposedQuests)
            {
                return true;
            }
                
        }

        return false;
    }

    /// <summary>
    /// The integer Random.Range(0, 2) returns 0 or 1. Sets of size 3 or fewer always grow, sets of
    /// 10 or more always shrink, and sizes 4 to 9 grow or shrink with equal chance. So size 2
    /// becomes 3, and size 10 becomes 9.
    /// </summary>
    private Individual Mutation_WithSpecies(Individual parent)
    {
        Individual NewInd = new Individual();
        int Setsize = parent.ProposedQuests.Count;
        int ProbOfChang = UnityEngine.Random.Range(0, 2);

        if (ProbOfChang == 0)
        {//Add
            if (Setsize <= 3)
            {
                NewInd = MutationAdd(parent);
            }
            else
            {
                NewInd = MutationDelete(parent);
            }

        }
        else if (ProbOfChang == 1)
        {
            if (Setsize >= 10)
            {
                NewInd = MutationDelete(parent);
            }
            else
            {
                NewInd = MutationAdd(parent);
            }
        }
        else
            NewInd = MutationChange(parent);

        return NewInd;
    }

    /// <summary>
    /// Works on a copy of the parent's list, so the parent is left as it was, and builds a new
    /// individual one quest shorter with a new id.
    /// </summary>
    private Individual MutationDelete(Individual parent)
    {
        List<QuestEssentials> QuestsRepo = DM.availableQuests;//must remove the completed quest as well, but we can do that in the game in the quest picker save the id

        List<QuestEssentials> newCombo = new List<QuestEssentials>(parent.ProposedQuests);

        int IndexDelete = UnityEngine.Random.Range(0, parent.ProposedQuests.Count);
        // Remove takes out the first entry equal to the one at the random index.
        newCombo.Remove(newCombo[IndexDelete]);

        Individual NewInd = new Individual();
        
        object[] value = { individual_id_counter++, newCombo };
        NewInd.Construct(value);
        return NewInd;
    }

    /// <summary>
    /// Returns a copy of the parent's set with one more quest. A randomly drawn quest is used if it
    /// is not already there; otherwise the first repository quest missing from the set is used.
    /// </summary>
    private Individual MutationAdd(Individual parent)
    {
        List<QuestEssentials> QuestsRepo = DM.availableQuests;//must remove the completed quest as well, but we can do that in the game in the quest picker save the id
        List<QuestEssentials> newCombo = new List<QuestEssentials>(parent.ProposedQuests);

        int Setsize = newCombo.Count;
        // The integer upper bound is exclusive, so this draws indices 0 to Count - 2.
        int IndexAdd = UnityEngine.Random.Range(0, QuestsRepo.Count - 1);

        if (newCombo.Contains(QuestsRepo[IndexAdd]))
        {
            //Find first quest not in the combo
            QuestEssentials NewQuestForCombo = QuestsRepo.Find(quest => !newCombo.Contains(quest));

            //add 
            newCombo.Add(NewQuestForCombo);
        }
        else
        {
            newCombo.Add(QuestsRepo[IndexAdd]);
        }

        Individual NewInd = new Individual();

        object[] value = { individual_id_counter++, newCombo };
        NewInd.Construct(value);
        return NewInd;
    }

    /// <summary>
    /// Replaces the quest at a random position with a repository quest that is not yet in the set,
    /// using the same choice rule as MutationAdd.
    /// </summary>
    private Individual MutationChange(Individual parent)
    {
        // Change a Random quest

        List<QuestEssentials> QuestsRepo = DM.availableQuests;//must remove the completed quest as well, but we can do that in the game in the quest picker save the id
        
        List<QuestEssentials> newCombo = parent.ProposedQuests;

        int Setsize = newCombo.ToArray().Length;
        int IndexAdd = UnityEngine.Random.Range(0, QuestsRepo.Count - 1);
        int IndexRemove = UnityEngine.Random.Range(0, parent.ProposedQuests.Count - 1);


        if (newCombo.Contains(QuestsRepo[IndexAdd]))
        {
            //Find first quest not in the combo
            QuestEssentials NewQuestForCombo = QuestsRepo.Find(quest => !newCombo.Contains(quest));
            newCombo[IndexRemove] = (NewQuestForCombo);
        }
        else
        {
            newCombo[IndexRemove] = (QuestsRepo[IndexAdd]);
        }

        Individual NewInd = new Individual();
        object[] value = new object[2];
        value[1] = newCombo;
        NewInd.Construct(value);
        individual_id_counter++;
        return NewInd;
    }

    /// <summary>
    /// Mutation used by CreateNewPopulation and DebugOperations. It adds a quest while the set is
    /// smaller than half the repository and removes one otherwise. With 10 repository quests, size
    /// 4 grows and size 5 shrinks. With 9, the integer half is 4, so size 4 already shrinks.
    /// </summary>
    private Individual Mutation(Individual parent)
    {
        List<QuestEssentials> QuestsRepo = DM.availableQuests;//must remove the completed quest as well, but we can do that in the game in the quest picker save the id

        List<QuestEssentials> newCombo = new List<QuestEssentials>(parent.ProposedQuests);

        int Setsize = newCombo.ToArray().Length;



        if (Setsize < QuestsRepo.Count / 2)
        {
            // Add a Random quest
            int IndexAdd = UnityEngine.Random.Range(0, QuestsRepo.Count - 1);


            if (newCombo.Contains(QuestsRepo[IndexAdd]))
            {
                //Find first quest not in the combo
                QuestEssentials NewQuestForCombo = QuestsRepo.Find(quest => !newCombo.Contains(quest));

                //add 
                newCombo.Add(NewQuestForCombo);
            }
            else
            {
                newCombo.Add(QuestsRepo[IndexAdd]);
            }

        }
        else
        {
            //Remove a Random quest
            int IndexRemove = UnityEngine.Random.Range(0, parent.ProposedQuests.Count);
            newCombo.Remove(newCombo[IndexRemove]);
        }

        Individual NewInd = new Individual();
        
        object[] value = { individual_id_counter++, newCombo };
        NewInd.Construct(value);
        return NewInd;
    }

    /// <summary>
    /// Builds a child from a prefix of parent_one, indices 0 through Xpoint_one inclusive, followed
    /// by parent_two from Xpoint_two onward. Quests already in the child are swapped for the first
    /// unused quest of parent_one, or else of the repository. The larger parent size is a budget
    /// reduced by each added quest. With sizes 4 and 6, Xpoint_one 2 and Xpoint_two 2, the child
    /// takes three quests plus parent_two's entries 2 to 4, which makes 6.
    /// </summary>
    private Individual Crossover_MultiSpecies(Individual parent_one, Individual parent_two)
    {
        //Assumes X point crossover - simple binary add

        object[] value = { individual_id_counter, null };

        int totalUniqueQuests = Mathf.Max(parent_one.size, parent_two.size);

        int Xpoint_one = UnityEngine.Random.Range(1, parent_one.ProposedQuests.Count - 1); // Xpoint = 1 or 2 to make somewhat smaller seciton to add|| for example comb 4 elements selects only 1
        int Xpoint_two = UnityEngine.Random.Range(1, parent_two.ProposedQuests.Count - 1);

        List<QuestEssentials> newCombo = new List<QuestEssentials>();

        for(int i = 0; i <= Xpoint_one; i++)
        {
            newCombo.Add(parent_one.ProposedQuests[i]);
            totalUniqueQuests--;
            
        }

        for (int i = Xpoint_two; i < parent_two.ProposedQuests.Count; i++)
        {
            if (!newCombo.Contains(parent_two.ProposedQuests[i]))
            {
                newCombo.Add(parent_two.ProposedQuests[i]);
            }
            else if ((newCombo.Contains(parent_two.ProposedQuests[i])))
            {
                //can't do normal while loop -i++ because the number of total quests changes dynamically

                //Find first non match quest from source parent
                QuestEssentials alternateQuest = FindNonMatchQuest(newCombo, parent_one.ProposedQuests);

                // When parent_one has nothing left that is unused, the lookup gives a quest with
                // no name, and the whole repository is searched instead.
                if (alternateQuest.name == null)
                {
                    List<QuestEssentials> QuestsRepo = DM.availableQuests;

                    alternateQuest = FindNonMatchQuest(newCombo, QuestsRepo);
                }

                newCombo.Add(alternateQuest);
            }

            totalUniqueQuests--;
            // The check follows the decrement, so at least one parent_two entry is considered even
            // if the prefix already used up the budget.
            if (totalUniqueQuests <= 0)
                break;
        }

        value[1] = newCombo;
        Individual NewInd = new Individual();
        NewInd.Construct(value);
        individual_id_counter++;
        return NewInd;
    }
    /// <summary>
    /// Produces a child exactly as long as parent_one. Positions below Xpoint come from parent_one.
    /// Later positions take parent_two's quest at the same index if it exists and is unused;
    /// otherwise they take the first unused quest of parent_one, then of the repository. With
    /// [A,B,C,D], [C,E,F] and Xpoint 2, the child is [A,B,F,C].
    /// </summary>
    private Individual Crossover(Individual parent_one, Individual parent_two, int Xpoint)
    {
        //Assumes X point crossover - simple binary add

        int totalUniqueQuests = parent_one.ProposedQuests.Count;

        object[] value = { individual_id_counter, null };

        List<QuestEssentials> newCombo = new List<QuestEssentials>();

        for (int i = 0; i < totalUniqueQuests; i++)
        {
            if (i < Xpoint)
            {
                newCombo.Add(parent_one.ProposedQuests[i]);

            }
            else
            {
                if (i < parent_two.ProposedQuests.Count && !newCombo.Contains(parent_two.ProposedQuests[i]))
                {
                    newCombo.Add(parent_two.ProposedQuests[i]);
                }
                else
                {
                    //Find first quest not in the combo
                    QuestEssentials alternateQuest = FindNonMatchQuest(newCombo, parent_one.ProposedQuests);

                    if(alternateQuest.name == null)
                    {
                        List<QuestEssentials> QuestsRepo = DM.availableQuests;

                        alternateQuest = FindNonMatchQuest(newCombo, QuestsRepo);
                    }
                    
                    newCombo.Add(alternateQuest);
                }

            }

        }

        value[1] = newCombo;
        Individual NewInd = new Individual();
        NewInd.Construct(value);
        individual_id_counter++;
        return NewInd;
    }

   
    /// <summary>
    /// Picks one individual uniformly, independently on each call. The index list only supplies the
    /// count, and the list passed in must not be empty.
    /// </summary>
    private Individual PickRandomIndividual(List<Individual> CurrentPop)
    {
        List<int> Population = new List<int>();
        for (int i = 0; i < CurrentPop.Count; i++)
        {
            Population.Add(i);
        }

        int index = UnityEngine.Random.Range(0, Population.Count);

        Individual bestInd = CurrentPop[index];
        return bestInd;
    }

    /// <summary>
    /// Draws random indices until IndSize distinct quests are collected, skipping repeats. IndSize
    /// must not exceed the number of distinct quests, or the loop never ends.
    /// </summary>
    private List<QuestEssentials> RandomQuestPicker(int IndSize, List<QuestEssentials> availableQuests)
    {
        int NumOfQuestsAvailbale = availableQuests.Count;
        List<QuestEssentials> questCombination = new List<QuestEssentials>();

        while (questCombination.Count < IndSize)
        {
            int newQuestIndex = UnityEngine.Random.Range(0, NumOfQuestsAvailbale);
            if (!questCombination.Contains(availableQuests[newQuestIndex]))
            {
                questCombination.Add(availableQuests[newQuestIndex]);
            }

        }

        return questCombination;
    }

    /// <summary>
    /// List.Find returns the first source quest not in newSet, or the type's default value when
    /// there is none.
    /// </summary>
    private QuestEssentials FindNonMatchQuest(List<QuestEssentials> newSet, List<QuestEssentials> sourceQuests)
    {
        return sourceQuests.Find(quest => !newSet.Contains(quest));
    }

    /// <summary>
    /// Draws k distinct positions by removing each drawn index from the pool, clamping k to the
    /// list size. With chooseTheBest the lowest fitness wins, and ties keep the earlier draw. Drawn
    /// fitnesses 5, 2, 2 pick the second one. An empty list returns null.
    /// </summary>
    private Individual Tournament_Selection(List<Individual> CurrentPop, int k, bool chooseTheBest = true) // k = number of individuals that participate on the pool
    {
        Individual bestInd = null;
        List<int> Population = new List<int>();
        for (int i = 0; i < CurrentPop.Count; i++)
        {
            Population.Add(i);
        }

        if (k > Population.Count)
            k = Population.Count;

        for (int i = 0; i < k; i++)  // pick a random selection of k individuals to compare
        {
            int PopIndex = UnityEngine.Random.Range(0, Population.Count);
            int index = Population[PopIndex];
            Population.RemoveAt(PopIndex);

            Individual newInd = CurrentPop[index];

            if (bestInd == null)
            {
                bestInd = newInd;
            }
            else if (chooseTheBest && (newInd.fitness < bestInd.fitness))
            {
                bestInd = newInd;
            }
            else if (!chooseTheBest && (newInd.fitness > bestInd.fitness))
            {
                bestInd = newInd;
            }
        }
        return bestInd;
    }
    /// <summary>
    /// Same tournament, except that after each draw it also removes the value equal to
    /// parent_one.id from the pool of remaining indices.
    /// </summary>
    private Individual Tournament_Selection_No_First_Parent(List<Individual> CurrentPop, Individual parent_one, int k, bool chooseTheBest = true) // k = number of individuals that participate on the pool
    {
        Individual bestInd = null;
        List<int> Population = new List<int>();
        for (int i = 0; i < CurrentPop.Count; i++)
        {
            Population.Add(i);
        }

        if (k > Population.Count)
            k = Population.Count;

        for (int i = 0; i < k; i++)  // pick a random selection of k individuals to compare
        {
            int PopIndex = UnityEngine.Random.Range(0, Population.Count);
            int index = Population[PopIndex];
            Population.RemoveAt(PopIndex);
            Population.Remove(parent_one.id);
            Individual newInd = CurrentPop[index];

            if (bestInd == null)
            {
                bestInd = newInd;
            }
            else if (chooseTheBest && (newInd.fitness < bestInd.fitness))
            {
                bestInd = newInd;
            }
            else if (!chooseTheBest && (newInd.fitness > bestInd.fitness))
            {
                bestInd = newInd;
            }
        }
        return bestInd;
    }

    /// <summary>
    /// Returns the individual whose fitness is farthest from the given value. Because the
    /// comparison uses &gt;=, a tie goes to the later index. The list must not be empty.
    /// </summary>
    private Individual Find_Opposite(List<Individual> CurrentPop, float parent_one_fitness)
    {

        int index = 0;
        float biggestDist = 0;
        float theshold = 0.2f;

        for (int i = 0; i < CurrentPop.Count; i++)
        {
            float dist = Mathf.Abs(CurrentPop[i].fitness - parent_one_fitness);
            if (dist >= biggestDist)
            {
                biggestDist = dist;
                index = i;
            }

        }

        return CurrentPop[index];
    }

    /// <summary>
    /// Runs the tournament only among individuals with exactly indSize quests, and returns null
    /// when there are none.
    /// </summary>
    private Individual Tournament_Selection_WitSpecies(List<Individual> CurrentPop, int k, int indSize, bool chooseTheBest = true)
    {
        Individual bestInd = null;
        List<Individual> SameSizePop = CurrentPop.FindAll(ind => ind.ProposedQuests.Count == indSize);

        List<int> Population = new List<int>();
        for (int i = 0; i < SameSizePop.Count; i++)
        {
            Population.Add(i);
        }

        if (k > Population.Count)
            k = Population.Count;

        for (int i = 0; i < k; i++)  // pick a random selection of k individuals to compare
        {
            int PopIndex = UnityEngine.Random.Range(0, Population.Count);
            int index = Population[PopIndex];
            Population.RemoveAt(PopIndex);

            Individual newInd = SameSizePop[index];

            if (bestInd == null)
            {
                bestInd = newInd;
            }
            else if (chooseTheBest && (newInd.fitness < bestInd.fitness))
            {
                bestInd = newInd;
            }
            else if (!chooseTheBest && (newInd.fitness > bestInd.fitness))
            {
                bestInd = newInd;
            }
        }
        return bestInd;
    }

    /// <summary>
    /// Logs one crossover and one mutation on live individuals. The second parent is chosen only
    /// among individuals whose size equals the first parent's size.
    /// </summary>
    public void DebugOperations(List<Individual> pop)
    {
        // get parents
        Individual parent_one = Tournament_Selection(pop, tournamentSize, true);
        List<Individual> AlikePops = pop.FindAll(ind => ind.size == parent_one.size);
        Individual parent_two = Tournament_Selection(AlikePops, tournamentSize, true);

        Debug.Log("Parent 1");
        DebugIndividual(parent_one);
        Debug.Log("Parent 2");
        DebugIndividual(parent_two);
        // The logged "size of set" is the quest count minus one.
        Debug.Log("Size of Set for Parent 1: " + (parent_one.ProposedQuests.Count - 1) + 
            " Size of Set for Parent 2: " + (parent_two.ProposedQuests.Count - 1));

        // Both children are built with this same crossover point.
        int Xpoint = UnityEngine.Random.Range(1, parent_one.ProposedQuests.Count - 1); // Xpoint = 1 or 2 to make somewhat smaller seciton to add

        Individual child_one = Crossover(parent_one, parent_two, Xpoint);
        Individual child_two = Crossover(parent_two, parent_one, Xpoint);

        Debug.Log("Child 1");
        DebugIndividual(child_one);
        Debug.Log("Child 2");
        DebugIndividual(child_two);

        Debug.Log("parent mut");
        Individual parent = Tournament_Selection(pop, tournamentSize, true);
        DebugIndividual(parent);
        Debug.Log("child mut");
        Individual child = Mutation(parent);
        DebugIndividual(child);

    }
    /// <summary>
    /// Logs one line per individual, with a 1-based position, the id, the fitness and the quest ids
    /// joined with commas.
    /// </summary>
    public void DebugPopulations(List<Individual> pop)
    {
        // Debug
        int count = 1;
        foreach (Individual newInd in pop)
        {
            string s = string.Empty;
            foreach (QuestEssentials content in newInd.ProposedQuests)
            {
                s += content.id + ",";
            }
            Debug.Log("Debug " + count + ": Individual " + newInd.id + " Fitness: " + newInd.fitness + " Combination: " + s);
            count++;
        }
    }

    public void DebugIndividual(Individual ind)
    {
        string s = string.Empty;
        foreach (QuestEssentials content in ind.ProposedQuests)
        {
            s += content.id + ",";
        }
        // Reads alignment typeValues 0, 1 and 2, labelled D, S and N, so the individual's
        // alignment needs at least three entries.
        Debug.Log("Individual " + ind.id + " Fitness: " + ind.fitness + " Combination: " + s + 
            "Alignment: D = " + ind.TotalAligment.typeValues[0] + " S = " + ind.TotalAligment.typeValues[1] + " N = " + ind.TotalAligment.typeValues[2]);
    }

    //Methods to Collect Data
    public string GetInfoGraph_ComboSetAlignment(Individual ind)
    {
        // Each quest becomes "id,v0,v1,v2", and these are joined with "|". The trailing "|" is
        // then cut off, which needs at least one quest.
        string s = string.Empty;

        foreach (QuestEssentials content in ind.ProposedQuests)
        {
            s += content.id + ","+content.aligment.typeValues[0] + "," + content.aligment.typeValues[1] + "," + content.aligment.typeValues[2] + "|";
        }
        s = s.Remove(s.Length-1);

        return s;
    }

    /// <summary>
    /// Appends one comma-separated line of run parameters to the alignment log file. Each RunGA
    /// starts this way, so the lines for each run follow a header.
    /// </summary>
    private void WriteParametersAlign()
    {
        string info_one = string.Empty
        + this.NumGenerations + "," + this.PopulationSize + "," + this.CrossoverRate + "," + this.tournamentSize + "," + this.SetSize+ "," + this.NumQuests;

        string path = "C:\\Users\\Alnovio\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\AlignmentPerGen.txt";
        using (StreamWriter writer = new StreamWriter(path, true))
        {
            writer.WriteLine(info_one);
        }

    }
    /// <summary>
    /// Appends one line to the alignment log file, creating the file if needed.
    /// </summary>
    private void WriteInfoInFile_AlignmenPerGen(string info)
    {
        string path = "C:\\Users\\Alnovio\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\AlignmentPerGen.txt";
        using (StreamWriter writer = new StreamWriter(path, true))
        {
            writer.WriteLine(info);
        }

    }
    /// <summary>
    /// Appends three lines to the fitness log: the stored best and worst fitness pair, the run
    /// parameters, and info without its last character. info must not be empty.
    /// </summary>
    private void WriteBestWorseFitness(string info)
    {

        string info_one = string.Empty
        + this.bestFitness + "," + this.worseFitness;

        string path = "C:\\Users\\Alnovio\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\FitnessPerGen.txt";
        using (StreamWriter writer = new StreamWriter(path, true))
        {
            writer.WriteLine(info_one);
        }

        string info_two = string.Empty
        + this.NumGenerations + "," + this.PopulationSize + "," + this.CrossoverRate + "," + this.tournamentSize + ","+ this.SetSize + ","+ this.NumQuests;

        using (StreamWriter writer = new StreamWriter(path, true))
        {
            writer.WriteLine(info_two);
        }

        info = info.Remove(info.Length - 1);
        using (StreamWriter writer = new StreamWriter(path, true))
        {
            writer.WriteLine(info);
        }
    }
    /// <summary>
    /// WriteAllText replaces the whole fitness log, the same file that WriteBestWorseFitness
    /// appends to.
    /// </summary>
    private void WriteInfoInFile_FitnessHistory(string info)
    {
        File.WriteAllText("C:\\Users\\Alnovio\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\FitnessPerGen.txt", info);

    }

    //Uncertain operators


    private Individual parentPicker(List<Individual> CurrentPop, int pop_size)
    {
        // Roulette-wheel pick. A random point up to the cumulative total is located by binary
        // search, and a miss gives the complement of the next larger entry. Fitnesses 1, 3, 2 give
        // [1, 4, 6], and a draw of 3.5 selects index 1. pop_size must equal CurrentPop.Count, and
        // the sums stay ascending only for non-negative fitness.
        float[] currentPop = Russian_Roulette_Builder(CurrentPop, pop_size);
        float totalRange = currentPop[pop_size - 1];
        float randomFloat = UnityEngine.Random.Range(0, totalRange);

        int index = Array.BinarySearch(currentPop, randomFloat);
        if (index < 0)
            index = ~index;

        Individual parent = CurrentPop[index];
        return parent;
    }
    /// <summary>
    /// Entry i holds the sum of fitness values 0 through i.
    /// </summary>
    private float[] Russian_Roulette_Builder(List<Individual> CurrentPop, int pop_size) // Stochastic proportional selection
    {
        float[] rr = new float[CurrentPop.Count];

        int index = 0;
        float previous_fitness = 0;
        foreach (Individual newInd in CurrentPop)
        {

            rr[index] = newInd.fitness + previous_fitness;
            previous_fitness = rr[index];
            index++;
        }

        return rr;
    }

    /// <summary>
    /// Wraps each given combination in a new individual, each with a new id, and appends it to pop,
    /// which is also returned.
    /// </summary>
    public List<Individual> StartPopulation(List<Individual> pop, List<List<QuestEssentials>> Combinations) //List<List<string>>
    {
        foreach (List<QuestEssentials> comb in Combinations)
        {
            Individual newInd = new Individual();
            object[] value = { individual_id_counter++, comb };
            newInd.Construct(value);
            pop.Add(newInd);
        }
        return pop;
    }

    /// <summary>
    /// For each generation it evaluates and sorts the population, logs the best set's alignment,
    /// appends the best fitness to a comma-separated history, and replaces the population with bred
    /// children. Nothing is carried over as an elite. A final evaluation picks the winner, and the
    /// history is logged and written to the fitness file.
    /// </summary>
    public Individual RunGA(List<Individual> pop, int NumberOfQuestPerCombo)
    {
        //Write the parameters used for this run
        //write the Individuals fitness evolution per generation
        string FitnessInfo = string.Empty;
        int i = 0;
        Individual bestInd = new Individual();
        // Writes the parameter header before any per-generation alignment lines.
        WriteParametersAlign();

        for (; i < this.NumGenerations; i++)
        {
            foreach (Individual newInd in pop)
            {
                newInd.Fitness_Calculation(MinDistanceForSharing, ShareInfluence, pop, true);
            }
            pop.Sort(delegate (Individual x, Individual y)
            {
                return x.fitness.CompareTo(y.fitness);
            });
      
            bestInd = pop[0];

            string s = GetInfoGraph_ComboSetAlignment(bestInd);
            WriteInfoInFile_AlignmenPerGen(s);

            FitnessInfo += bestInd.fitness.ToString() + ", ";

            List<Individual> newPop = new List<Individual>();
            int children_added = CreateNewPopulation(pop, newPop, CrossoverRate, PopulationSize, NumberOfQuestPerCombo);

            //Set pop to be the new pop.
            pop = newPop;

        }

        foreach (Individual ind in pop)
        {
            ind.Fitness_Calculation(MinDistanceForSharing, ShareInfluence, pop, true);
        }
            pop.Sort(delegate (Individual x, Individual y)
        {
            return x.fitness.CompareTo(y.fitness);
        });
        bestInd = pop[0];

            Debug.Log(FitnessInfo);
        WriteInfoInFile_FitnessHistory(FitnessInfo);

        return bestInd;
    }

    //Create New population -> Performs Mutation and Crossover
    public int CreateNewPopulation(List<Individual> oldpop, List<Individual> newpop, float XRate, int pop_size, int NumberOfQuestPerCombo)
    {
        // Fills newpop until it holds at least pop_size children. A draw at or below XRate adds
        // two crossover children, and any other draw adds one mutated tournament winner. There is
        // no duplicate check, so with pop_size 5 and 4 added, a crossover ends at 6.
        int children_added = 0;
        int mut = 0;
        int cross = 0;
        while (children_added < pop_size)
        {
            float r = UnityEngine.Random.Range(0.0f, 1.0f);

            if (r <= XRate)
            {

                // pick mates with Tournament selection with best individual
                Individual parent_one = Tournament_Selection(oldpop, tournamentSize, true);
                Individual parent_two = Tournament_Selection(oldpop, tournamentSize, true);


                // select random k points  
                int Xpoint = UnityEngine.Random.Range(1, NumberOfQuestPerCombo - 1); // Xpoint = 1 or 2 to make somewhat smaller seciton to add

                Individual child_one = Crossover(parent_one, parent_two, Xpoint);
                Individual child_two = Crossover(parent_two, parent_one, Xpoint);
                newpop.Add(child_one);
                newpop.Add(child_two);

                children_added += 2;
                cross++;

            }
            else
            {
                Individual parent = Tournament_Selection(oldpop, tournamentSize, true);

                Individual child = Mutation(parent);
                newpop.Add(child);

                children_added++;
                mut++;
            }

        }
        return children_added;

    }
}
