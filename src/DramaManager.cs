/*
 * A singleton that turns the quests currently Available in QuestManager into a genetic algorithm
 * run and publishes the best individual's combination as QuestManager's proposed quests. Each
 * entry point refreshes availableQuests and sizes the GA's species from it. It then fills the
 * population from a seed file, from one species or from several, calls RunGA_WithSpecies and hands
 * the result to GA_Tests for logging. RunGA repeats this for timing tests, and SimulateLvlCycle
 * repeats it across levels. ExactSolution instead scores every combination by brute force. The
 * combination generators read the shared availableQuests field, so it must be refreshed first.
 */
using System.Collections.Generic;
using UnityEngine;
using QuestSystem;
using Utils;
using System.Collections;

public class DramaManager : MonoBehaviour
{
   /*****  Scripts *****/
   public PlayerModel PlayerModelScript;
   public int CombinationSize;
   
   

   /****** GA IMPLEMENTATION ********/
   private int populationSize;

   public object[] genes;
   

   /// <summary>
   /// The GA that every entry point configures and runs. Its population list is filled by the
   /// StartPop methods, or by GA_Tests when seeding, before each run.
   /// </summary>
   public GA geneticScript;

   /// <summary>
   /// Start fetches this from the same GameObject, replacing any value set in the Inspector.
   /// </summary>
   public GA_Tests ga_tests;

   /// <summary>
   /// When set, Start waits 10 seconds and then generates proposed quests.
   /// </summary>
   public bool start_on_load;

   /// <summary>
   /// Makes StartPopulation use a single species instead of several, unless the quest origin is
   /// Seed.
   /// </summary>
   public bool SanityCheck;

   /// <summary>
   /// Number of GA repetitions that RunGA performs.
   /// </summary>
   public int testTimes = 2;

   /// <summary>
   /// The one surviving instance, assigned in Awake.
   /// </summary>
   public static DramaManager instance;

   /// <summary>
   /// The first instance is kept across scene loads. Any later instance destroys its own
   /// GameObject, so only one driver remains.
   /// </summary>
   private void Awake()
    {
      if (instance == null) {
        instance = this;
        DontDestroyOnLoad(transform.gameObject);
      }
      else if (instance != this) {
        Destroy(gameObject); //stops multiple instances
      }
    }

  void Start() {
    ga_tests = gameObject.GetComponent<GA_Tests>();
    if (start_on_load) {
      StartCoroutine(LateStart());
    }
  }
    
  /// <summary>
  /// WaitForSeconds counts scaled game time, so pausing time scale also delays generation.
  /// </summary>
  IEnumerator LateStart() {
    yield return new WaitForSeconds(10);
    StartProposedQuests();
  }

   public void StartProposedQuests() {
     Debug.Log("StartProposedQuests");
     GenerateProposedQuests();
   }

   
   /// <summary>
   /// Advances QuestManager to the next level, passing its OpenAllQuests setting. Beyond num_lvl it
   /// ends the GA_Tests cycle instead.
   /// </summary>
   public void GenerateNextProposedQuests(){

      Debug.Log("Generating next proposed quests");

      int nextLevel = QuestManager.instance.CurrentLevel + 1;

      if (nextLevel <= QuestManager.instance.num_lvl) {
         QuestManager.instance.ChangeLevel(nextLevel, QuestManager.instance.OpenAllQuests);
      } else {
        Debug.Log("YOU HAVE REACHED THE FINAL LEVEL");
        ga_tests.EndCycle();
      }
  
       
   }

   /// <summary>
   /// Runs one GA pass over the Available quests and publishes the best combination as the proposed
   /// quests.
   /// </summary>
   public void GenerateProposedQuests()
   {

       availableQuests = QuestManager.instance.GetEssentialsByProgress(Quest.Progress.Available);
       // With no Available quests, the empty list is published and the GA is skipped.
       if (availableQuests.Count == 0) {
         QuestManager.instance.proposedQuests = availableQuests;
         return;
       }
       geneticScript.NumQuests = availableQuests.Count;
       // Integer division spreads the population over the quest count minus 2 species. With
       // PopulationSize 100 and 7 quests, each species gets 100 / 5 = 20.
       geneticScript.NumPerSpecies = geneticScript.PopulationSize / (availableQuests.Count -2); 

       // Seed origin reads a stored population through GA_Tests, sized to PopulationSize, instead
       // of generating species.
       if(QuestManager.instance.quest_origin == QuestManager.QuestOrigin.Seed) {
        Debug.Log("Creating population from file");
        ga_tests.ReadSeedPopulation_ToSize(geneticScript.population, geneticScript.PopulationSize); 
        populationSize = geneticScript.population.Count;
       }

       else {
         //starts population differently for each of the species
         geneticScript.StartPop_DifferentSpecies(availableQuests);
       }

       Individual best;
       best = geneticScript.RunGA_WithSpecies();

       QuestManager.instance.proposedQuests = best.ProposedQuests;

       // GA_Tests receives the chosen combination and the best individual for its logs.
       ga_tests.SendComboToMajorList(QuestManager.instance.proposedQuests);
       ga_tests.GABestBB = best;
       
       //saves scoring for best individual
       geneticScript.DebugIndividual(best);
   }

   /// <summary>
   /// Builds a fresh multi-species population from the Available quests and has GA_Tests write it,
   /// together with the full quest list, as a seed log.
   /// </summary>
   public void CreateSeed_FirstRun()
   {
       availableQuests = QuestManager.instance.GetEssentialsByProgress(Quest.Progress.Available);
       geneticScript.NumQuests = availableQuests.Count;
       geneticScript.NumPerSpecies = geneticScript.PopulationSize / (availableQuests.Count -2); 

       Debug.Log("Population " + geneticScript.PopulationSize + " / Available quests " + (availableQuests.Count-2) + " = num per species " +geneticScript.NumPerSpecies);

       populationSize = geneticScript.PopulationSize;

       geneticScript.StartPop_DifferentSpecies(availableQuests);

       List<QuestEssentials> essentialsList = QuestManager.instance.GetAllEssentials();

       ga_tests.CreateLog_Seed(essentialsList, geneticScript.population);
       Debug.Log("Population Size = "+ geneticScript.population.Count);
       ga_tests.DebugPopulations(geneticScript.population);

   }

   /// <summary>
   /// Rebuilds geneticScript's population for the next run. The source is chosen in this order: the
   /// seed file, then a single species when SanityCheck is set, otherwise several species.
   /// </summary>
   public void StartPopulation() {


     availableQuests = QuestManager.instance.GetEssentialsByProgress(Quest.Progress.Available);
     geneticScript.NumQuests = availableQuests.Count;
     geneticScript.NumPerSpecies = geneticScript.PopulationSize / (availableQuests.Count -2); 

     Debug.Log("Population " + geneticScript.PopulationSize + " / Available quests " + (availableQuests.Count-2) + " = num per species " +geneticScript.NumPerSpecies);

     populationSize = geneticScript.PopulationSize;


     if(QuestManager.instance.quest_origin == QuestManager.QuestOrigin.Seed) {
        Debug.Log("Creating population from file");
        ga_tests.ReadSeedPopulation_ToSize(geneticScript.population, geneticScript.PopulationSize); 
        // Takes the size from the list actually read rather than from PopulationSize.
        populationSize = geneticScript.population.Count;
        Debug.Log("Starting GA with population of size " + geneticScript.population.Count);
       }
       else if(SanityCheck) {
         geneticScript.StartPop_SameSpecies(availableQuests);
       }

       else {
         geneticScript.StartPop_DifferentSpecies(availableQuests);
       }

   }

   /// <summary>
   /// Repeats the GA testTimes times, timing each run with DateTime.Now and rebuilding the
   /// population after it. The first iteration therefore relies on StartPopulation having been
   /// called beforehand. Statistics and the log are written once, after the loop.
   /// </summary>
   public void RunGA()
   { 
       for (int i = 0; i < testTimes; i++ ) {

            //get current time before start of GA
            System.DateTime startTime = System.DateTime.Now;
            //RUNNING THE GA
            Individual fittest_BB = geneticScript.RunGA_WithSpecies();

            QuestManager.instance.proposedQuests = fittest_BB.ProposedQuests;
            ga_tests.SendComboToMajorList(QuestManager.instance.proposedQuests);
            ga_tests.GABestBB = fittest_BB;

            //get current time after GA is done
            System.DateTime endTime = System.DateTime.Now;
            //calculate different between start and endtime
            System.TimeSpan ts = endTime.Subtract(startTime);
            ga_tests.RunTime(ts);

            //get new population for next iteration (Different population with same seed of size size given by user)
            StartPopulation();
       }

       // The quest count passed here comes from the last StartPopulation call in the loop.
       ga_tests.fill_Stats(geneticScript.NumGenerations , geneticScript.PopulationSize, geneticScript.CrossoverRate, geneticScript.MutationRate, geneticScript.tournamentSize, availableQuests.Count);

       ga_tests.CalculateMeanErrorForAll();

       ga_tests.CreateLog();
     
   }

   /// <summary>
   /// Simulates a player choice by picking one proposed quest uniformly. The integer Random.Range
   /// excludes its upper bound, so the index stays in range for a non-empty list.
   /// </summary>
   private void QuestPicker(List<QuestEssentials> questList) {

     int random_Index = UnityEngine.Random.Range(0, questList.Count);
     FakePlayerUpdateAlignment(questList[random_Index]);
   }

   /// <summary>
   /// Feeds the quest's three alignment weights to the player model in Diurnal, Synthetic,
   /// Nocturnal order.
   /// </summary>
   private void FakePlayerUpdateAlignment(QuestEssentials qe) {

     PlayerModelScript.UpdatePlayerAlignment(qe.aligment.typeValues[(int)Alignment.Type.Diurnal], qe.aligment.typeValues[(int)Alignment.Type.Synthetic], qe.aligment.typeValues[(int)Alignment.Type.Nocturnal]);
   }
 
   /// <summary>
   /// Same setup as StartPopulation, but always uses several species and ignores both the seed
   /// origin and SanityCheck.
   /// </summary>
   private void StartNextPopulation() {
     availableQuests = QuestManager.instance.GetEssentialsByProgress(Quest.Progress.Available);
     geneticScript.NumQuests = availableQuests.Count;
     geneticScript.NumPerSpecies = geneticScript.PopulationSize / (availableQuests.Count -2); 

     populationSize = geneticScript.PopulationSize;

     geneticScript.StartPop_DifferentSpecies(availableQuests);
   }

   /// <summary>
   /// Plays out the levels offline. For the current level, and then for each level from 1 to
   /// num_lvl minus 1, it runs the GA, publishes the best combination and lets a random pick from
   /// it update the simulated player's alignment. Statistics and the player and quest logs are
   /// written once at the end.
   /// </summary>
   public void SimulateLvlCycle() {

    StartPopulation();

    Individual fittest_BB = geneticScript.RunGA_WithSpecies();

    QuestManager.instance.proposedQuests = fittest_BB.ProposedQuests;

    ga_tests.SendComboToMajorList(QuestManager.instance.proposedQuests);
    ga_tests.GABestBB = fittest_BB;

    QuestPicker(QuestManager.instance.proposedQuests);

    // Starts at 1 because the pass above already covered the current level. With num_lvl 3 the
    // loop runs for levels 1 and 2.
    for(int i = 1; i < QuestManager.instance.num_lvl; i++) {
      Debug.Log("Running for " + i);
        QuestManager.instance.JustChangeLvlForQuests(i);
        StartNextPopulation();

        fittest_BB = geneticScript.RunGA_WithSpecies();

        QuestManager.instance.proposedQuests = fittest_BB.ProposedQuests;
    
        ga_tests.SendComboToMajorList(QuestManager.instance.proposedQuests);
        ga_tests.GABestBB = fittest_BB;

        QuestPicker(QuestManager.instance.proposedQuests);
    }



    ga_tests.fill_Stats(geneticScript.NumGenerations , geneticScript.PopulationSize, geneticScript.CrossoverRate, geneticScript.MutationRate, geneticScript.tournamentSize, availableQuests.Count);

       ga_tests.CalculateMeanErrorForAll();
       ga_tests.Write_To_File(ga_tests.playerLog, "playerLog");
       ga_tests.Write_To_File(ga_tests.chosenQuestsLog, "playerQuestLog");
       ga_tests.CreateLog();

       Debug.Log("End Simulation");
   }

    /// <summary>
    /// Fixed-size path: builds every combination of ComboSize quests, keeps a randomly picked
    /// subset and runs the non-species GA on it.
    /// </summary>
    private void CreateQuestSets(int ComboSize)
    {
        availableQuests = QuestManager.instance.GetEssentialsByProgress(Quest.Progress.Available);
        geneticScript.NumQuests = availableQuests.Count;

        //creates combinations of quests of number of quest given by user, so if two, creates combinations of 2
        FindCombinationsOfQuests(ComboSize);

        //picks combinations randomly to populate the population of the GA, so it doesn't become too big
        RandomQuestPicker(populationSize);

        //sends the data to the GA
        List<Individual> population = new List<Individual>();
        population = geneticScript.StartPopulation(population, QuestComb_ForCurrentPopulation);

        Individual fittest_BB = geneticScript.RunGA(population, ComboSize);

        QuestManager.instance.proposedQuests = fittest_BB.ProposedQuests;

        
    }

    private void DebugAvailableQuests()
    {
        Debug.Log("AVAILABLE QUESTS: ");
        foreach (QuestEssentials q in availableQuests)
        {
            Debug.Log("ID " + q.id + ": " + q.name);
        }
    }

    public List<List<QuestEssentials>> availbleQuestCombinations = new List<List<QuestEssentials>>();
    public List<List<QuestEssentials>> QuestComb_ForCurrentPopulation = new List<List<QuestEssentials>>();
    public List<QuestEssentials> availableQuests = new List<QuestEssentials>();

   

    private void RandomQuestPicker(int popsize)
    {
        int numOfCombos = availbleQuestCombinations.Count;

        Debug.Log("Available Quest Combination Num= " + numOfCombos);

        foreach (List<QuestEssentials> qList in availbleQuestCombinations)
        {
            int k = Random.Range(0, 1);

            if (k >= popsize / numOfCombos)
            {
                QuestComb_ForCurrentPopulation.Add(qList);
            }
        }
    }

    /// <summary>
    /// Scores every combination of the Available quests by brute force, recording start and end
    /// times. The lowest-fitness individual goes to GA_Tests as the exact best and is also logged.
    /// </summary>
    public void StartExact() {

      availableQuests = QuestManager.instance.GetEssentialsByProgress(Quest.Progress.Available);

      Debug.Log("Num of available quests for combos = " + availableQuests.Count );
      
      Individual fittest_Ex = new Individual();
      System.DateTime startTime = System.DateTime.Now;

      List<Individual> exactPop = ExactSolution();

      System.DateTime endTime = System.DateTime.Now;

      // ExactSolution sorts in ascending order, so index 0 holds the smallest fitness.
      fittest_Ex = exactPop[0];
      ga_tests.ExactBestBB = fittest_Ex;

      geneticScript.DebugIndividual(fittest_Ex);

      Debug.Log("Start time: " + startTime);
      Debug.Log("End time: " + endTime);


    }
    /// <summary>
    /// Enumerates combinations of every size from 2 to one less than the quest count. Each becomes
    /// an Individual built with its list index, gets its exact fitness computed, and the list is
    /// sorted by fitness ascending. With 5 quests that is 10 + 10 + 5 = 25 individuals.
    /// </summary>
    public List<Individual> ExactSolution()
    {

      string info = string.Empty;
      int numOfQuests = availableQuests.Count;

      List<List<QuestEssentials>> listOfCombosAv = new List<List<QuestEssentials>>();

      for(int i = 2; i< numOfQuests; i++) {
        FindCombinationsOfQuests_PerSize(i, listOfCombosAv); //finds all partial combinations of size i in available quest list
      }

      Debug.Log("Combinations created = " + listOfCombosAv.Count);

        info += listOfCombosAv.Count + "," + numOfQuests + "\n";

        int index = 0;

        List<Individual> exactPop = new List<Individual>();

        foreach (List<QuestEssentials> combo in listOfCombosAv)
        {
            object[] info_perInd = new object[] { index, combo};
            Individual ind = new Individual();
            ind.Construct(info_perInd);

            ind.Fitness_Calculation_Exact();

            //ADD IND TO POP
            exactPop.Add(ind);
            index++;
        }

        Debug.Log("Population with fitness calculated");

        //sort from smallest to highest fitness, smallest first
        exactPop.Sort((Individual x, Individual y) => x.fitness.CompareTo(y.fitness));

        return exactPop;
    }

    /// <summary>
    /// Appends to the caller's list rather than to a field, so several sizes can build up in one
    /// list. If the size reaches the quest count, the availableQuests list itself is added as a
    /// single combination, not a copy.
    /// </summary>
    public void FindCombinationsOfQuests_PerSize(int questsPerCombination, List<List<QuestEssentials>> currentQList) //Call this input number of quests per combination
    {
       

        if (questsPerCombination <= 0)
        {
            Debug.Log("WARNING in DramaManager: Quests per combination PARAMETER is smaller than or equal zero.");
            return;
        }

        if (availableQuests.Count <= questsPerCombination)
        {
            currentQList.Add(availableQuests);
            return;
        }

        QuestEssentials[] currentCombination = new QuestEssentials[questsPerCombination];
        FindNewCombinations_PerSize(0, currentCombination, questsPerCombination, currentQList);
        return;
    }

    /// <summary>
    /// Recursive generator of size-k combinations over availableQuests, in index order.
    /// questsPerCombination counts the slots still open; the method fills slot Length minus that
    /// count and stops early enough that later slots still have quests left. With 4 quests and size
    /// 2 it yields (0,1), (0,2), (0,3), (1,2), (1,3), (2,3).
    /// </summary>
    private void FindNewCombinations_PerSize(int currentIndexInMasterList, QuestEssentials[] currentCombination, int questsPerCombination, List<List<QuestEssentials>> currentQList)
    {
        if (questsPerCombination == 0) return;

        int endIndex = availableQuests.Count - questsPerCombination;
        int currentCombinationPosition = currentCombination.Length - questsPerCombination;

        while (currentIndexInMasterList <= endIndex)
        {
            currentCombination[currentCombinationPosition] = availableQuests[currentIndexInMasterList];
            currentIndexInMasterList++;

            if (questsPerCombination > 1)
            {
                FindNewCombinations_PerSize(currentIndexInMasterList,
                        currentCombination,
                        questsPerCombination - 1, currentQList);
            }
            else
            {
                // The shared buffer is overwritten by later iterations, so each finished
                // combination is copied into a new list.
                List<QuestEssentials> newitem = new List<QuestEssentials>();
                foreach (QuestEssentials ess in currentCombination)
                {
                    newitem.Add(ess);
                }
                currentQList.Add(newitem);
            }
        }
    }

    /// <summary>
    /// Same enumeration as the per-size version, but it clears and fills the
    /// availbleQuestCombinations field instead of a passed list.
    /// </summary>
    public void FindCombinationsOfQuests(int questsPerCombination) //Call this input number of quests per combination
    {
        availbleQuestCombinations.Clear();

        if (questsPerCombination <= 0)
        {
            Debug.Log("WARNING in DramaManager: Quests per combination PARAMETER is smaller than or equal zero.");
            return;
        }

        if (availableQuests.Count <= questsPerCombination)
        {
            availbleQuestCombinations.Add(availableQuests);
            return;
        }

        QuestEssentials[] currentCombination = new QuestEssentials[questsPerCombination];
        FindNewCombinations(0, currentCombination, questsPerCombination);
        return;
    }

    private void FindNewCombinations(int currentIndexInMasterList, QuestEssentials[] currentCombination, int questsPerCombination)
    {
        if (questsPerCombination == 0) return;

        int endIndex = availableQuests.Count - questsPerCombination;
        int currentCombinationPosition = currentCombination.Length - questsPerCombination;

        while (currentIndexInMasterList <= endIndex)
        {
            currentCombination[currentCombinationPosition] = availableQuests[currentIndexInMasterList];
            currentIndexInMasterList++;

            if (questsPerCombination > 1)
            {
                FindNewCombinations(currentIndexInMasterList,
                        currentCombination,
                        questsPerCombination - 1);
            }
            else
            {
                List<QuestEssentials> newitem = new List<QuestEssentials>();
                foreach (QuestEssentials ess in currentCombination)
                {
                    newitem.Add(ess);
                }
                availbleQuestCombinations.Add(newitem);
            }
        }
    }

    /// <summary>
    /// Logs each stored combination, numbered from 1, as a comma-separated list of ids.
    /// </summary>
    public void DebugCombinationsOfQuests()
    {
        int i = 0;

        foreach (List<QuestEssentials> qList in availbleQuestCombinations)
        {
            string print = string.Empty;

            foreach (QuestEssentials q in qList)
            {
                print += q.id + ",";
            }
            i++;
            Debug.Log("Combination " + i + ": " + print);
        }
    }

    /// <summary>
    /// Appends the given text as one line to a fixed file path, creating the file if it does not
    /// exist.
    /// </summary>
    private void Write_Time_N_Combo(string info) {
        using(System.IO.StreamWriter writer = new System.IO.StreamWriter("C:\\Users\\Alnovio\\Desktop\\DissertationGame\\OldLady_QuantitativeTest\\Assets\\GraphFiles\\CompareExactGA.txt", true))
        {
            writer.WriteLine(info);
        }

  }


}
