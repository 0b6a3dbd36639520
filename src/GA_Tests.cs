/*
 * Collects, computes and writes statistics for runs of a genetic algorithm that picks quest
 * combinations, and saves and reloads the quest catalog and a population as a seed text file.
 * Callers feed data through GatherGenInfo, RunTime, EndRun and SendComboToMajorList, then call
 * CalculateMeanErrorForAll, CreateLog or EndCycle, which reduce the stored lists to means, spreads
 * and medians and write them as delimited text. Diversity is measured by turning each individual's
 * quests into an id list and comparing lists pairwise by shared ids. The DramaManager, GA and
 * PlayerModel components and a scene QuestManager are fetched in Start, and the methods that use
 * them rely on that lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using QuestSystem;
public class GA_Tests : MonoBehaviour
{
    /// <summary>
    /// Run settings copied in by fill_Stats and echoed into the configuration and fitness summary
    /// files.
    /// </summary>
    public int num_gen, num_pop;
    public float Xrate,mutRate;
    public int tourSize,numQuestsTotal;
    /// <summary>
    /// The bounds start at 3000 and -3000 so the first real fitness replaces them.
    /// UpdateBestWorseFitness resets the best pair on every call, and FloatUpdateBestWorseFitness
    /// overwrites it. The worst pair is never reset here, so it keeps widening across calls.
    /// </summary>
    public float biggestFit_BestFitness=-3000.0f, smallestFit_BestFitness=3000.0f;
    public float biggestFit_WorstFitness=-3000.0f, smallestFit_WorstFitness=3000.0f;
    /// <summary>
    /// Summary figures for the best lists are set by EndCycle and written by
    /// Write_MeanBestFitness_WithStats; the worst counterparts feed only
    /// Write_MeanWorstFitness_WithStats.
    /// </summary>
    public float best_mean,worst_mean;
    public float best_median, worst_median;
    public float deviation_best, deviation_worst;

    /// <summary>
    /// Per-position mean fitness across runs, filled by EndCycle and turned into text by
    /// Print_In_File_FinalStats, so EndCycle has to fill it first.
    /// </summary>
    private List<float> fitness_means;

    public List<Individual> bestFitnessPerGen= new List<Individual>();
    public List<Individual> worseFitnessPerGen = new List<Individual>();

    /// <summary>
    /// One entry per finished run, appended by reference in EndRun; Calculate_Float_Mean averages
    /// them position by position.
    /// </summary>
    public List<List<Individual>> Whole_Run_Best=new List<List<Individual>>();
    public List<List<Individual>> Whole_Run_Worst = new List<List<Individual>>();

    /// <summary>
    /// Quest-id lists gathered through SendComboToMajorList and compared pairwise by
    /// Calculate_Mean_Dif_In_Combos.
    /// </summary>
    List<List<int>> List_of_Combos= new List<List<int>>();
    public float mean_dif_in_combos=0.0f;
    public List<Individual> best_mean_list = new List<Individual>();
    public List<Individual> worst_mean_list = new List<Individual>();

    public DramaManager dm;
    public QuestSystem.QuestManager qm;
    public PlayerModel pm;
    public GA gascript;

    /// <summary>
    /// TestAgainstExact serializes these right after its timed calls to DramaManager.
    /// </summary>
    public Individual ExactBestBB = new Individual();
    public Individual GABestBB = new Individual();

    /// <summary>
    /// Text built up by the log methods; nothing in this class clears them, so each call appends to
    /// all earlier output.
    /// </summary>
    public string playerLog = string.Empty;
    public string chosenQuestsLog = string.Empty;

    //Variaveis para ficheiro
    private List<List<float>> RunListOf_BestFitPerGen = new List<List<float>>();
    /// <summary>
    /// Like the best-fitness list above it, each RunListOf list of lists gains one inner list per
    /// GatherGenInfo call. CalculateMeanErrorForAll later appends a mean row and an error row to
    /// four of them.
    /// </summary>
    private List<List<float>> RunListOf_AverageFitPerGen = new List<List<float>>();
    private List<List<float>> RunListOf_DiversityPerGen = new List<List<float>>();
    private List<List<float>> RunListOf_DiversityStandarErrorPerGen = new List<List<float>>();
    private List<List<float>> RunListOf_DiversityMedianPerGen = new List<List<float>>();
    private List<List<float>> RunListOf_IndiSizeAveragePerGen = new List<List<float>>();
    /// <summary>
    /// Flat records: one duration per RunTime call and one operator count per GatherGenInfo call.
    /// </summary>
    private List<System.TimeSpan> RunListOf_RunTime = new List<System.TimeSpan>();
    private List<int> RunListOf_CrossoverChildren = new List<int>();
    private List<int> RunListOf_CrossoverNumber = new List<int>();
    private List<int> RunListOf_MutChildren = new List<int>();
    private List<int> RunListOf_MutNumber = new List<int>();
    /// <summary>
    /// Outputs of CalculateMeanErrorForAll, holding one value per inner list of the matching
    /// RunListOf list.
    /// </summary>
    private List<float> BestFit_Mean= new List<float>();
    private List<float> BestFit_StandardError = new List<float>();
    private List<float> AverageFit_Mean = new List<float>();
    private List<float> AverageFit_StandardError = new List<float>();
    private List<float> Diversity_Mean = new List<float>();
    private List<float> Diversity_StandardError = new List<float>();
    private List<float> IndiSize_Mean = new List<float>();
    private List<float> IndiSize_StandardError = new List<float>();


    /// <summary>
    /// Components are looked up once here. The quest manager comes from a scene object found by its
    /// exact name; if that object is absent, Find returns null and GetComponent throws.
    /// </summary>
    void Start()
    {
        dm = gameObject.GetComponent<DramaManager>();
        gascript = gameObject.GetComponent<GA>();
        pm = gameObject.GetComponent<PlayerModel>();
        qm= GameObject.Find("QUEST MANAGER").GetComponent<QuestManager>();
    }

    /// <summary>
    /// Appends one block to playerLog: a level header taken from the first quest, the player's
    /// three alignment values, then each proposed quest's name and alignment followed by '|'. The
    /// list must be non-empty because the level is read from index 0.
    /// </summary>
    public void LevelLog(List<QuestEssentials> PropQuests)
    {
        string temp = string.Empty;
        temp += "===Level " + PropQuests[0].level + " ===";
        temp += "\n PM: " + pm.playerAligment.typeValues[0] + ";" + pm.playerAligment.typeValues[1] + ";" + pm.playerAligment.typeValues[2] + "\n";
        foreach (QuestSystem.QuestEssentials q in PropQuests)
        {
            temp += q.name + " : " + q.aligment.typeValues[0] + ";" + q.aligment.typeValues[1] + ";" + q.aligment.typeValues[2] + "|";
        }
        temp += "\n";
        playerLog += temp;
    }

    /// <summary>
    /// Each name is preceded by ';', so the log begins with a separator.
    /// </summary>
    public void QuestLog(QuestSystem.QuestEssentials qe)
    {
        chosenQuestsLog += (";" + qe.name);
    }

    /// <summary>
    /// Same layout as LevelLog, but each quest is keyed by id and its entry opens with '| ', as in
    /// "| 3 : a;b;c|".
    /// </summary>
    public void LevelLog_Simulation(List<QuestEssentials> PropQuests)
    {
        string temp = string.Empty;
        temp += "===Level " + PropQuests[0].level + " ===";
        temp += "\nPM: " + pm.playerAligment.typeValues[0] + ";" + pm.playerAligment.typeValues[1] + ";" + pm.playerAligment.typeValues[2] + "\n";
        foreach (QuestSystem.QuestEssentials q in PropQuests)
        {
            temp += "| " + q.id + " : " + q.aligment.typeValues[0] + ";" + q.aligment.typeValues[1] + ";" + q.aligment.typeValues[2] + "|";
        }
        temp += "\n";
        playerLog += temp;
    }

    //Saving and Loading Seeds
    public string SaveSeedNQuests(List<QuestEssentials> questList, int seed)
    {
        // Builds the layout ReadSeed_And_Quests parses: "id,a0,a1,a2" entries joined by ';', then
        // '#' and the seed. For example, quest 1 with alignment (0.5,0,1), quest 2 with (1,0,0)
        // and seed 42 give "1,0.5,0,1;2,1,0,0#42".
        string questSave = string.Empty;

        foreach (QuestSystem.QuestEssentials q in questList)
        {
            string temp = string.Empty;
            temp += q.id + "," + q.aligment.typeValues[0] + "," + q.aligment.typeValues[1] + "," + q.aligment.typeValues[2] + ";";
            questSave += temp;
        }
        // Drops the last ';' so reading back yields no empty final entry; with no quests the
        // string is empty and Remove(-1) throws.
        questSave=questSave.Remove(questSave.Length - 1);
        questSave += "#" + seed;  
        return questSave;
    }

    /// <summary>
    /// Parses a file in SaveSeedNQuests's layout: part 0 of the '#' split holds the quests and part
    /// 1 the seed. Each quest gets a generated name, Available progress and a fixed alignment, and
    /// is added to quest_catalog.
    /// </summary>
    public void ReadSeed_And_Quests(List<Quest> quest_catalog,out int seed)
    {
        string mysave = File.ReadAllText("C:\\Users\\Researcher\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\Seed.txt");
        string[] fullSplit = mysave.Split('#');
        string[] quests = fullSplit[0].Split(';');

        foreach (var q in quests)
        {
            string[] piece = q.Split(',');
            QuestSystem.Quest qq = new QuestSystem.Quest();
            qq.essentials.name = "QuestNum" + piece[0];
            // A failed parse leaves 0 in the target field; the parse results are not checked
            // before use.
            bool canRead = int.TryParse(piece[0], out qq.essentials.id);
            qq.essentials.progress = Quest.Progress.Available;
            qq.essentials.aligment = new Alignment();
            float ali1;
            canRead = float.TryParse(piece[1], out ali1);
            float ali2;
            canRead = float.TryParse(piece[2], out ali2);
            float ali3;
            canRead = float.TryParse(piece[3], out ali3);
            qq.essentials.aligment.SetAlignmentFirm(ali1, ali2, ali3);
            quest_catalog.Add(qq);
        }
        // A file without '#' has no fullSplit[1], so this line throws IndexOutOfRangeException.
        bool canReadSeedNumb = int.TryParse(fullSplit[1], out seed);
    }

    //Save and Load Populations
    public string SaveSeed(List<QuestSystem.QuestEssentials> questList, List<Individual> pop)
    {
        // Writes the layout the ReadSeed methods expect: quests as "id,level,a0,a1,a2" joined by
        // ';', then '#', then individuals as "id,count,q1,...,qn" joined by ';'. The count tells
        // GetQuestsFromSeed how many ids follow, so individual 5 holding quests 2 and 7 becomes
        // "5,2,2,7".
        string questSave = string.Empty;
        string index;

        foreach (QuestSystem.QuestEssentials q in questList)
        {
            index = string.Empty;
            index += q.id + "," + q.level + "," + q.aligment.typeValues[0] + "," + q.aligment.typeValues[1] + "," + q.aligment.typeValues[2] + ";";
            questSave += index;
        }
        // Removes the last quest's ';' before the section marker; an empty quest list makes
        // Remove(-1) throw.
        questSave = questSave.Remove(questSave.Length - 1);
        questSave += "#";

        string popSeed_string = string.Empty; 

        foreach (Individual ind in pop)
        {
            string temp = string.Empty;
            index = string.Empty;
            index += ind.id + "," + ind.ProposedQuests.Count; 
            foreach(QuestEssentials q in ind.ProposedQuests)
            {
             index+="," + q.id;   
            }
            index += ";";
            popSeed_string += index;

        }

        string features = string.Empty;
        features = questSave + popSeed_string;

        // Removes the last individual's ';'. With an empty population this removes the '#'
        // instead, leaving only the quest section.
        features = features.Remove(features.Length - 1);

        return features;
    }

    /// <summary>
    /// Reads the quest section of a file written by SaveSeed, which carries a level field. Level 0
    /// quests start Available and all others Unavailable, so "4,1,0.2,0.3,0.5" becomes quest 4 at
    /// level 1, Unavailable.
    /// </summary>
    public void ReadSeedQuests(List<Quest> quest_catalog)
    {
        string mysave = File.ReadAllText("C:\\Users\\Researcher\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\Seed.txt");
        string[] fullSplit = mysave.Split('#');
        string[] quests = fullSplit[0].Split(';');

        foreach (var q in quests)
        {
            string[] piece = q.Split(',');
            QuestSystem.Quest qq = new QuestSystem.Quest();
            qq.essentials.name = "QuestNum" + piece[0];
            bool canRead = int.TryParse(piece[0], out qq.essentials.id);
            canRead = int.TryParse(piece[1], out qq.essentials.level);

            if (qq.essentials.level == 0)
                qq.essentials.progress = Quest.Progress.Available;
            else
                qq.essentials.progress = Quest.Progress.Unavailable;

            qq.essentials.aligment = new Alignment();
            float ali1;
            canRead = float.TryParse(piece[2], out ali1);
            float ali2;
            canRead = float.TryParse(piece[3], out ali2);
            float ali3;
            canRead = float.TryParse(piece[4], out ali3);

            qq.essentials.aligment.SetAlignmentFirm(ali1, ali2, ali3);

            quest_catalog.Add(qq);
        }

    }

    /// <summary>
    /// Picks newSize individuals by stratified random sampling. The original list is cut into
    /// newSize consecutive slices of about oldSize/newSize items, and one random member of each
    /// slice is taken. With oldSize 10 and newSize 4, division is 2.5 and the slice ends are 2, 5,
    /// 7 and 10, giving the ranges [0,2), [2,5), [5,7) and [7,10). The int Random.Range excludes
    /// its maximum, so each pick stays inside its slice.
    /// </summary>
    void chooseWisely(List<Individual> originalList, List<Individual> newList, int newSize)
    {
        {
            int oldSize = originalList.Count;
            float division = (float)oldSize / newSize;
            int startValue = 0;
            for (int i = 1; i <= newSize; i++)
            {            
                int endValue = Mathf.FloorToInt(i * division);
                int chosen = UnityEngine.Random.Range(startValue, endValue);

                newList.Add(originalList[chosen]);
                // The next slice starts where this one ended, so slices never overlap.
                startValue = endValue; 
            }
       
            Debug.Log("CW - newlist size = " + newList.Count + " size input = " + newSize);
        }
    }

    /// <summary>
    /// Rebuilds pop from the individuals section of the seed file. If the file holds exactly
    /// popsize individuals they are loaded as they are. Otherwise all of them are parsed into
    /// sourcePop and chooseWisely samples popsize of them. pop is cleared first, so the caller's
    /// list is replaced rather than extended.
    /// </summary>
    public void ReadSeedPopulation_ToSize(List<Individual> pop, int popsize)
    {
        pop.Clear();
        List<Individual> sourcePop = new List<Individual>();

        string mysave = File.ReadAllText("C:\\Users\\Researcher\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\Seed.txt");
        string[] fullSplit = mysave.Split('#');
        string[] individualsSeed = (fullSplit[1]).Split(';');

        if (individualsSeed.Length == popsize)
        {
            foreach (var q_piece in individualsSeed)
            {
                string[] quests_on_individual = q_piece.Split(',');
                // Construct takes an object array holding the id at index 0 and, at index 1, the
                // quests resolved through the QuestManager.
                object[] inputs = new object[2];
                int id;
                bool canRead = int.TryParse(quests_on_individual[0], out id);
                inputs[0] = id;
                inputs[1] = GetQuestsFromSeed(quests_on_individual);
                Individual ind = new Individual();
                ind.Construct(inputs);
                pop.Add(ind);
            }
            Debug.Log("On read - pop size = " + pop.Count);
            Debug.Log("genetic pop = " + gascript.population.Count);
        }
        else
        {
            foreach (var q_piece in individualsSeed)
            {
                string[] quests_on_individual = q_piece.Split(',');
                object[] inputs = new object[2];
                int id;
                bool canRead = int.TryParse(quests_on_individual[0], out id);
                inputs[0] = id;
                inputs[1] = GetQuestsFromSeed(quests_on_individual);
                Individual ind = new Individual();
                ind.Construct(inputs);
                sourcePop.Add(ind);
            }
            chooseWisely(sourcePop, pop, popsize);
            Debug.Log("On read - pop size = " + pop.Count);
            Debug.Log("genetic pop = " + gascript.population.Count);
        }      
    }

    /// <summary>
    /// Loads every individual in the file; popsize is not read here.
    /// </summary>
    public void ReadSeedPopulation(List<Individual> pop,int popsize)
    {
        pop.Clear();

        string mysave = File.ReadAllText("C:\\Users\\Researcher\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\Seed.txt");
        string[] fullSplit = mysave.Split('#');
        string[] individualsSeed = (fullSplit[1]).Split(';');
        foreach (var q_piece in individualsSeed)
        {
            string[] quests_on_individual = q_piece.Split(',');
            object[] inputs = new object[2];
            int id;
            bool canRead = int.TryParse(quests_on_individual[0], out id);
            inputs[0] = id;
            inputs[1] = GetQuestsFromSeed(quests_on_individual);
            Individual ind = new Individual();
            ind.Construct(inputs);
            pop.Add(ind);
        }
        Debug.Log("On read - pop size = "+ pop.Count);
        Debug.Log("genetic pop = " + gascript.population.Count);
    }

    /// <summary>
    /// Resolves the quest ids of one split individual entry. For "5,2,2,7" the count 2 becomes end
    /// index 4, so m takes the values 2 and 3 and quests 2 and 7 are looked up. An entry with fewer
    /// fields than its count claims throws IndexOutOfRangeException.
    /// </summary>
    public List<QuestEssentials> GetQuestsFromSeed(string[] indi)
    {
        List<QuestEssentials> questContent = new List<QuestEssentials>();

        int indexQuestNum; // preciso de pegar na quantidade de quests do individual
        bool canRead = int.TryParse(indi[1], out indexQuestNum);
        indexQuestNum += 2; // porque 1 é o id do individual, e desloco em 1 para aceder aos inputs

        for (int m = 2; m < indexQuestNum; m++)
        {
            int qid_seed;
            canRead = int.TryParse(indi[m], out qid_seed);
            // An id that fails to parse becomes 0 and is looked up as id 0.
            questContent.Add(qm.GetQuestByID(qid_seed));
        }
        return questContent;
    }

    //Functions about diversity mean

    public float MeanDiversityForPop(List<Individual> pop)
    {
        // The result is a percentage, because the comparison's percentage flag is left at its
        // default.
        List<List<int>> MeansPop = PassPopulation_ToComboList(pop); //prepara metricaPop
        float div = Calculate_Mean_Dif_In_Combo_lists(MeansPop);
        return div;
    }

    /// <summary>
    /// Returns three diversity figures. Index 0 is the mean pairwise difference, as in
    /// MeanDiversityForPop. Index 1 is the spread of each individual's own mean difference around
    /// that mean. Index 2 is the median of those per-individual values.
    /// </summary>
    public float[] Mean_N_StandardErrorDiversityForPop(List<Individual> pop)
    {
        List<List<int>> MeansPop = PassPopulation_ToComboList(pop); 
        float div= Calculate_Mean_Dif_In_Combo_lists(MeansPop);
        List<float> divForError = Calculate_List_Diversity_On_Population(MeansPop);
        float DivError = CalculateStandardFloatError(divForError, div);
        // The values are sorted only after the spread is taken. With an even count, Count/2 picks
        // the upper of the two middle entries, so four values give index 2.
        divForError.Sort();
        int middle = divForError.Count / 2;
        float divMedian = divForError[middle];

        float[] final = new float[3];
        final[0] = div;
        final[1] = DivError;
        final[2] = divMedian;

        return final;
    }

    /// <summary>
    /// Mean number of quests per individual; an empty population gives 0/0, which is NaN for float.
    /// </summary>
    public float AverageIndividualSize(List<Individual> pop)
    {
        float sizeAvr=0;

        foreach(Individual ind in pop)
        {
            sizeAvr += ind.ProposedQuests.Count;
        }
        sizeAvr /= pop.Count;
        return sizeAvr;
    }

    /// <summary>
    /// Plain arithmetic mean; an empty list gives NaN.
    /// </summary>
    public float Calculate_Single_Float_Mean(List<float> means)
    {
        float mean = 0.0f;

        foreach (float m in means)
            mean += m;

        mean /= means.Count;

        return mean;
    }

    /// <summary>
    /// For each inner list of targetList, appends its mean to MeanList and the root-mean-square
    /// deviation from that mean to StandardErrorList. Both outputs therefore gain exactly one entry
    /// per inner list; [2,4,6] gives mean 4 and about 1.63.
    /// </summary>
    public void Run_Mean_N_Error_List_Creator(List<List<float>> targetList, List<float> MeanList, List<float> StandardErrorList)
    {

        foreach(List<float> eachGen in targetList)
        {
            float gMean = 0.0f;
            foreach (float m in eachGen)
                gMean += m;
            gMean /= eachGen.Count;
            MeanList.Add(gMean);

            float gStdError = CalculateStandardFloatError(eachGen, gMean);
            StandardErrorList.Add(gStdError);
        }

    }

    /// <summary>
    /// Reduces four of the run lists, then appends the mean row and the error row to those same
    /// lists, so files that CreateLog writes afterwards end with these two rows. The output lists
    /// are not cleared, so a second call appends to them again and also averages in the rows added
    /// by the first call.
    /// </summary>
    public void CalculateMeanErrorForAll()
    {
        //BestFit
        Run_Mean_N_Error_List_Creator(RunListOf_BestFitPerGen, BestFit_Mean,BestFit_StandardError);
        // The reduction has to finish before these appends; otherwise the summary rows would be
        // averaged into themselves.
        RunListOf_BestFitPerGen.Add(BestFit_Mean);
        RunListOf_BestFitPerGen.Add(BestFit_StandardError);

        //AverageFit
        Run_Mean_N_Error_List_Creator(RunListOf_AverageFitPerGen, AverageFit_Mean, AverageFit_StandardError);
        RunListOf_AverageFitPerGen.Add(AverageFit_Mean);
        RunListOf_AverageFitPerGen.Add(AverageFit_StandardError);

        //Diversity
        Run_Mean_N_Error_List_Creator(RunListOf_DiversityPerGen, Diversity_Mean, Diversity_StandardError);
        RunListOf_DiversityPerGen.Add(Diversity_Mean);
        RunListOf_DiversityPerGen.Add(Diversity_StandardError);

        //IndiSize
        Run_Mean_N_Error_List_Creator(RunListOf_IndiSizeAveragePerGen, IndiSize_Mean, IndiSize_StandardError);
        RunListOf_IndiSizeAveragePerGen.Add(IndiSize_Mean);
        RunListOf_IndiSizeAveragePerGen.Add(IndiSize_StandardError);
    }

    /// <summary>
    /// Joins values with ';' and ends with '#', keeping the ';' after the last value, so [1,2]
    /// gives "1;2;#".
    /// </summary>
    public string FloatListToString(List<float> targetList)
    {
        string featureString = string.Empty;
        foreach (float ftr in targetList)
            featureString += ftr + ";";
        featureString += "#";

        return featureString;
    }

    /// <summary>
    /// Writes the whole list of lists as one line: values joined by ';' and lists separated by '#',
    /// so [[1,2],[3]] becomes "1;2#3". The outer list and every inner list need entries. An empty
    /// inner list makes the removal cut the previous '#', and an empty outer list makes Remove(-1)
    /// throw.
    /// </summary>
    public void WriteListToFile(List<List<float>> run_list,string filename)
    {
        string Run_List_String = string.Empty;

        foreach (List<float> inner in run_list)
        {
            foreach (float ftr in inner)
                Run_List_String += ftr + ";";
            Run_List_String = Run_List_String.Remove(Run_List_String.Length - 1);
            Run_List_String += "#";
        }
        Run_List_String=Run_List_String.Remove(Run_List_String.Length - 1);

        string header = filename;
        Write_To_File(Run_List_String, header);
    }

    /// <summary>
    /// Durations are written in TimeSpan's default text form and joined by ';'; an empty list makes
    /// Remove(-1) throw.
    /// </summary>
    public void writeRunTimeToFile(List<System.TimeSpan> times)
    {
        string Run_List_String = string.Empty;

        foreach (System.TimeSpan ftr in times)
            Run_List_String += ftr + ";";
        Run_List_String = Run_List_String.Remove(Run_List_String.Length - 1);

        string header = "RunTime";
        Write_To_File(Run_List_String, header);
    }

    /// <summary>
    /// Writes one line: the children counts joined by ';', then '|', then the operator counts
    /// joined by ';'. Both lists must be non-empty for the separator removals.
    /// </summary>
    public void writeOperatorDataToFile(List<int> children_list,List<int> operator_count, string filename)
    {
        string Run_List_String = string.Empty;

        foreach (int ftr in children_list)
            Run_List_String += ftr + ";";
        Run_List_String = Run_List_String.Remove(Run_List_String.Length - 1);
        Run_List_String += "|";

        foreach (int ftr in operator_count)
            Run_List_String += ftr + ";";
        Run_List_String = Run_List_String.Remove(Run_List_String.Length - 1);

        Write_To_File(Run_List_String, filename);
    }

    /// <summary>
    /// Writes one ';'-joined line in this order: num_gen, num_pop, Xrate, mutRate, tourSize,
    /// numQuestsTotal, then DramaManager's testTimes.
    /// </summary>
    public void writeConfigToFile()
    {
        int testTimes = dm.testTimes;
        string ConfigInput = string.Empty + num_gen + ";" + num_pop + ";" +Xrate+";"+mutRate+";"+tourSize+";"+numQuestsTotal+";"+testTimes;
        string header = "Configuration";
        Write_To_File(ConfigInput, header);
    }


    /// <summary>
    /// Stores one call's data. Each list becomes one inner list of its RunListOf counterpart and
    /// the four counts are appended, so all records stay aligned by call index. The lists are kept
    /// by reference, so later changes by the caller show up here.
    /// </summary>
    public void GatherGenInfo(List<float> best_fit_list,List<float> average_fit_list, List<float> diversity_list, List<float> diversity_error_list, List<float> diversity_median_list, List<float> indi_size_list,int crossover_children, int crossover_number, int mut_children, int mut_num)
    {
        RunListOf_BestFitPerGen.Add(best_fit_list);
        RunListOf_AverageFitPerGen.Add(average_fit_list);
        RunListOf_DiversityPerGen.Add(diversity_list);
        RunListOf_DiversityStandarErrorPerGen.Add(diversity_error_list);
        RunListOf_DiversityMedianPerGen.Add(diversity_median_list);
        RunListOf_IndiSizeAveragePerGen.Add(indi_size_list);
        RunListOf_CrossoverChildren.Add(crossover_children);
        RunListOf_CrossoverNumber.Add(crossover_number);
        RunListOf_MutChildren.Add(mut_children);
        RunListOf_MutNumber.Add(mut_num);
    }

    public void RunTime(System.TimeSpan time)
    {
        RunListOf_RunTime.Add(time);
    }


    /// <summary>
    /// Overwrites one file per collected series. The four reduced series include their mean and
    /// error rows only if CalculateMeanErrorForAll ran before this call.
    /// </summary>
    public void CreateLog()
    {
        WriteListToFile(RunListOf_BestFitPerGen, "BestFitness");
        WriteListToFile(RunListOf_AverageFitPerGen, "AverageFitness");
        WriteListToFile(RunListOf_DiversityPerGen, "Diversity");
        WriteListToFile(RunListOf_DiversityStandarErrorPerGen, "DiversityError");
        WriteListToFile(RunListOf_DiversityMedianPerGen, "DiversityMedian");
        WriteListToFile(RunListOf_IndiSizeAveragePerGen, "AverageIndiSize");

        writeOperatorDataToFile(RunListOf_CrossoverChildren, RunListOf_CrossoverNumber, "CrossoverData");
        writeOperatorDataToFile(RunListOf_MutChildren, RunListOf_MutNumber, "MutationData");

        writeConfigToFile();
    }

    /// <summary>
    /// Serializes the quests and the population with SaveSeed and overwrites the Seed file that the
    /// ReadSeed methods read back.
    /// </summary>
    public void CreateLog_Seed(List<QuestEssentials> questList, List<Individual> pop)
    {
        string seedplant;

        seedplant= SaveSeed(questList, pop);
                               
        Write_Seed_To_File(seedplant, "Seed");
    }



    /// <summary>
    /// Times one GA call through DramaManager and appends "quest count;duration;best individual" as
    /// a line of the comparison file. When fewer than 22 quests are available, the exact search is
    /// timed the same way and its line is appended too. Each round therefore adds one or two lines,
    /// with durations measured as DateTime.Now differences.
    /// </summary>
    public void TestAgainstExact()
    {
        string playerFileRun = string.Empty;
        System.DateTime start = System.DateTime.Now;
        Debug.Log("Calling GA");
        dm.StartProposedQuests();
        System.DateTime end = System.DateTime.Now;
        System.TimeSpan duration = end.Subtract(start);

        playerFileRun += dm.availableQuests.Count + ";";
        playerFileRun += duration + ";";
        // GABestBB needs at least one quest here, since StringIndividual trims the trailing comma
        // of its id list.
        string temp = StringIndividual(GABestBB);
        playerFileRun += temp;
        playerFileRun += "\n";
        Write_One_Round_GA_Exact_OnFile(playerFileRun);

        //Exact
        if (dm.availableQuests.Count < 22)
        { 
            string exactFileRun = string.Empty;
            exactFileRun += dm.availableQuests.Count + ";";
            System.DateTime startExact = System.DateTime.Now;
            Debug.Log("Calling Exact");
            dm.StartExact();
            System.DateTime endExact = System.DateTime.Now;
            System.TimeSpan durationExact = endExact.Subtract(startExact);
            exactFileRun += durationExact + ";";
            string temp2 = StringIndividual(ExactBestBB);
            exactFileRun += temp2;
            exactFileRun += "\n";
            Write_One_Round_GA_Exact_OnFile(exactFileRun);
        }
    }

    public void fill_Stats(int numGen, int numPop,float XRate,float MutRate,int TourSize,int QuestNum)
    {
        num_gen = numGen;
        num_pop = numPop;
        Xrate = XRate;
        mutRate=MutRate;
        tourSize = TourSize;
        numQuestsTotal = QuestNum;
    }
    /// <summary>
    /// Reduces quests to their ids in list order, keeping duplicates.
    /// </summary>
    List<int> Gather_Combo_List(List<QuestEssentials> bestbb)
    {
        List<int> id_list = new List<int>();
        foreach (QuestEssentials qi in bestbb)
        {
            id_list.Add(qi.id);
        }
        return id_list;

    }

    public void SendComboToMajorList(List<QuestEssentials> bestbb)
    {
        List<int> nameCombo = Gather_Combo_List(bestbb);
        List_of_Combos.Add(nameCombo);
    }

    /// <summary>
    /// Finds fitness bounds. The best list is sorted as a copy, so the caller's order is kept,
    /// while the worst list is sorted in place and so is reordered for the caller. Both lists must
    /// be non-empty; best fitnesses 5, 9 and 2 give bounds 2 and 9.
    /// </summary>
    public void UpdateBestWorseFitness(List<Individual> list_best, List<Individual> target_list_worst)
    {
        smallestFit_BestFitness = 3000.0f; biggestFit_BestFitness = -3000.0f;
        List<Individual> temp= new List<Individual>();
        // The copy holds the same Individual objects, so only the ordering is separate from the
        // caller's list.
        temp=CopyList(list_best);
        temp.Sort((Individual x, Individual y) => x.fitness.CompareTo(y.fitness));
        if (temp[0].fitness < smallestFit_BestFitness) { smallestFit_BestFitness = temp[0].fitness; }
        int size = temp.Count-1;
        if (temp[size].fitness > biggestFit_BestFitness) { biggestFit_BestFitness = temp[size].fitness; }

        target_list_worst.Sort((Individual x, Individual y) => x.fitness.CompareTo(y.fitness));
        if (target_list_worst[0].fitness < smallestFit_WorstFitness) { smallestFit_WorstFitness = target_list_worst[0].fitness; }
        size = target_list_worst.Count-1;
        if (target_list_worst[size].fitness > biggestFit_WorstFitness) { biggestFit_WorstFitness = target_list_worst[size].fitness; }
    }

    /// <summary>
    /// Sets the best bounds to the smallest and largest value, using a sorted copy; an empty list
    /// throws at temp[0].
    /// </summary>
    public void FloatUpdateBestWorseFitness(List<float> list_best)
    {
        List<float> temp = new List<float>();
        foreach (float f in list_best)
            temp.Add(f);

        temp.Sort((float x, float y) => x.CompareTo(y));
        smallestFit_BestFitness = temp[0]; biggestFit_BestFitness = temp[temp.Count - 1];
    }

    /// <summary>
    /// Returns a new list holding the same Individual objects as the input. Reordering it leaves
    /// the input untouched, but fitness changes are shared.
    /// </summary>
    List<Individual> CopyList(List<Individual> to_copy)
    {
        List<Individual> aux = new List<Individual>();
        foreach (Individual i in to_copy)
        {
            Individual newi = new Individual();
            newi = i;
            aux.Add(newi);
        }
        return aux;
    }

    /// <summary>
    /// Stores one run's best and worst lists by reference for the cross-run averages in EndCycle.
    /// </summary>
    public void EndRun(List<Individual> winner_list, List<Individual> loser_list)
    {
        Debug.Log("Ending this Run!");
        Whole_Run_Best.Add(winner_list);
        Whole_Run_Worst.Add(loser_list);
    }

    /// <summary>
    /// Runs after EndRun has recorded each run. It averages the best lists position by position,
    /// then derives the mean, median and spread of those averages plus the combo diversity. It then
    /// sets the bounds and appends everything to the best-fitness summary file. Every step after
    /// the first reads fitness_means, so the order matters.
    /// </summary>
    public void EndCycle()
    {
        //Mean from the Best fitness lists
        fitness_means= Calculate_Float_Mean(Whole_Run_Best);
        best_mean = Calculate_Single_Float_Mean(fitness_means);
        // The list is not sorted, so this is the entry at index Count/2 in position order.
        best_median = Calculate_Float_Median(fitness_means);
        deviation_best = CalculateStandardFloatError(fitness_means, best_mean);
        mean_dif_in_combos=Calculate_Mean_Dif_In_Combos();

        FloatUpdateBestWorseFitness(fitness_means);
        Print_In_File_FinalStats();
    }

    //Diversity
    public float Calculate_Mean_Dif_In_Combos()
    {
        // Averages the percentage difference over every unordered pair of collected combos; three
        // combos give the pairs (0,1), (0,2) and (1,2). The != check compares list references, so
        // two separate lists with the same ids are still compared and score 0. With fewer than two
        // combos, counter stays 0 and the result is NaN.
        float final_diff=0.0f;
        int counter = 0;
        for (int i = 0; i < List_of_Combos.Count-1; i++)
        {
            for (int j = i + 1; j < List_of_Combos.Count; j++)
            {

                if (List_of_Combos[i] != List_of_Combos[j])
                {
                    float diff = Calculate_Difference_In_Combos(List_of_Combos[i], List_of_Combos[j]);
                    final_diff += diff;
                    counter++;
                }

            }

        }
        final_diff /= counter;
        return final_diff;
    }

    /// <summary>
    /// One id list per individual, in population order.
    /// </summary>
    public List<List<int>> PassPopulation_ToComboList(List<Individual> pop)
    {
        List<List<int>> final_list = new List<List<int>>();

        foreach(Individual ind in pop)
        {
            List<int> temp = Gather_Combo_List(ind.ProposedQuests);
            final_list.Add(temp);
            
        }
        return final_list;
    }

    /// <summary>
    /// Averages, over all lists, each list's mean difference to the others. Each pair is visited in
    /// both directions, and self-pairs are skipped by the reference check, so each row's sum is
    /// divided by Count-1. For A=[1,2], B=[1,3] and C=[4], A-B is 50 while A-C and B-C are 100. The
    /// rows then average 75, 75 and 100, for a result of about 83.3. A single list gives 0/0, which
    /// is NaN.
    /// </summary>
    public float Calculate_Mean_Dif_In_Combo_lists(List<List<int>> List_of_Combos)
    {
        float final_diff = 0.0f;
        float diff_between = 0.0f;
        for (int i = 0; i < List_of_Combos.Count; i++)
        {
            diff_between = 0.0f;
            for (int j = 0; j < List_of_Combos.Count; j++)
            {

                if (List_of_Combos[i] != List_of_Combos[j])
                {
                    float diff = Calculate_Difference_In_Combos(List_of_Combos[i], List_of_Combos[j]);
                    diff_between += diff;

                }

            }
            diff_between /= (List_of_Combos.Count - 1);

            final_diff += diff_between;
        }
        final_diff /= List_of_Combos.Count;
        return final_diff;
    }

    /// <summary>
    /// Same per-row computation as Calculate_Mean_Dif_In_Combo_lists, but returns each list's own
    /// mean difference instead of their average; the A, B, C example yields 75, 75 and 100.
    /// </summary>
    public List<float> Calculate_List_Diversity_On_Population(List<List<int>> List_of_Combos)
    {
        float final_diff = 0.0f;
        int counter = 0;

        List<float> diveristy_per_ind = new List<float>();

        for (int i = 0; i < List_of_Combos.Count; i++)
        {
            final_diff = 0.0f;
            for (int j = 0; j < List_of_Combos.Count; j++)
            {

                if (List_of_Combos[i] != List_of_Combos[j])
                {
                    float diff = Calculate_Difference_In_Combos(List_of_Combos[i], List_of_Combos[j]);
                    final_diff += diff;

                }

            }
            final_diff /= (List_of_Combos.Count-1);
            diveristy_per_ind.Add(final_diff);
        }

        return diveristy_per_ind;
    }

    /// <summary>
    /// Mean difference between the target and every individual with a different id, as a fraction
    /// from 0 to 1. Members sharing the target's id are skipped even if they are other objects. If
    /// no other id exists, counter is 0 and the result is NaN.
    /// </summary>
    public float Calculate_Diff_IndVsPop(List<Individual> population, Individual target)
    {
        List<List<int>> List_of_Combos = new List<List<int>>();
        List<int> target_combolist = Gather_Combo_List(target.ProposedQuests);
        float final_diff = 0.0f;
        int counter = 0;

        foreach (Individual i in population)
        {
            if (i.id != target.id)
            {
                List<int> combo = Gather_Combo_List(i.ProposedQuests);

                float diff = Calculate_Difference_In_Combos(combo, target_combolist,false);
                final_diff += diff;
                counter++;

            }

        }

        final_diff /= counter;
        return final_diff;
    }

    /// <summary>
    /// Returns the difference between two quest lists as a fraction from 0 to 1 rather than a
    /// percentage.
    /// </summary>
    public float CalculateDifTwoIndi(List<QuestEssentials> one, List<QuestEssentials> two)
    {
        List<int> combo_one = Gather_Combo_List(one);
        List<int> combo_two=Gather_Combo_List(two);

        float final_diff = Calculate_Difference_In_Combos(combo_one, combo_two,false);

        return final_diff;

    }
    /// <summary>
    /// Groups individuals by quest count, from 2 up to the number of available quests, and computes
    /// the mean difference within each size group and across all grouped individuals. Individuals
    /// with fewer than 2 quests, or more than that count, fall into no group.
    /// </summary>
    public void Calculate_Diff_in_Same_Size_Ind(List<Individual> pop)
    {
        List<List<int>> List_of_Combos = new List<List<int>>();

        for (int size = 2; size <= dm.availableQuests.Count; size++)
        {
            List<List<int>> temp_Combos= new List<List<int>>();

            List<Individual> temp_list = pop.FindAll(ind => ind.ProposedQuests.Count == size);

            foreach (Individual i in temp_list)
            {
                temp_Combos.Add(Gather_Combo_List(i.ProposedQuests));
                List_of_Combos.Add(Gather_Combo_List(i.ProposedQuests));

            }
            if (temp_Combos.Count > 0)
            {
                float mean_dif_in_combos_size = Calculate_Mean_Dif_In_Combo_lists(temp_Combos);
            }
        }

        float mean_all= Calculate_Mean_Dif_In_Combo_lists(List_of_Combos);

    }


    /// <summary>
    /// Counts equal-id pairs between the lists, takes that count as a share of each list's length,
    /// averages the two shares and subtracts the result from 1. For [1,2,3] and [2,3], common is 2
    /// and the shares are 2/3 and 1, averaging 0.833. The result is 0.167, or 16.7 when
    /// send_Percentage is true. Identical lists give 0 and disjoint lists 1 or 100.
    /// </summary>
    public float Calculate_Difference_In_Combos(List<int> list_one, List<int> list_two,bool send_Percentage=true)
    {
        int loop_list_one = list_one.Count;
        int loop_list_two = list_two.Count;

        int common_quests = 0;
        float diff_in_percentage = 0.0f;

        //Iterate both combos to check which id is in common
        if (loop_list_one <= loop_list_two)
        {
            // The shorter list drives the outer loop, and the pair count is the same either way. A
            // repeated id matches once per occurrence, so duplicates can push the count above the
            // shorter length.
            for (var i = 0; i < loop_list_one; ++i) {
                   for (var j = 0; j < loop_list_two; ++j) {
          
                    if(list_one[i]==list_two[j])
                    {
                        common_quests++;
              
                    }

                }
            }
      
        }
        else
        {
            for (var i = 0; i < loop_list_two; ++i) {
                   for (var j = 0; j < loop_list_one; ++j) {
          
                    if(list_two[i]==list_one[j])
                    {
                        common_quests++;
             
                    }

                }
            }
        }

        // An empty list makes its share 0/0, which is NaN, so the whole result is NaN.
        float common_quests_one = common_quests / (float)loop_list_one;
        float common_quests_two = common_quests / (float)loop_list_two;
        float mean_common = Mathf.Abs(common_quests_one + common_quests_two) / 2;
  
        diff_in_percentage = 1.0f - mean_common;

        if (send_Percentage)
        {
            float percent =diff_in_percentage * 100.0f;
            return percent;
        }

        return diff_in_percentage;
    }

    //TEST MEAN
    public List<float> Calculate_Float_Mean(List<List<Individual>> Whole_List)
    {
        // Averages fitness across runs position by position: entry j is the mean of
        // Whole_List[i][j].fitness over all runs, so runs [10,20] and [30,40] give [20,30]. The
        // first run's length sets the positions, so every run needs at least that many entries. An
        // empty outer list throws at Whole_List[0].
        List<float> means_per_gen = new List<float>();

        int iter_Runs = Whole_List.Count;
       
        int defOPop = Whole_List[0].Count;
        for (int j = 0; j < defOPop; j++)
        {
            float temp_mean = 0.0f;

            for (int i = 0; i < iter_Runs; i++)
            {
                temp_mean += Whole_List[i][j].fitness;
            }

            temp_mean /= iter_Runs;
            means_per_gen.Add(temp_mean);

        }
        return means_per_gen;

    }
    /// <summary>
    /// Fills target_list with deep copies of the first run, adds each later run's fitness at the
    /// same index, and divides by the run count while handling the last run. With runs [10,20] and
    /// [30,40], the copies hold 40 and 60 after the second run, then 20 and 30. A single run counts
    /// as both first and last, so it is copied and divided by 1.
    /// </summary>
    public void Calculate_Mean(List<Individual> target_list, List<List<Individual>> Whole_List)
    {
        int iter_Runs= Whole_List.Count;
        foreach (List<Individual> single_list in Whole_List)
        {
            for (int i = 0; i < single_list.Count; i++)
            {
                if (single_list == Whole_List[0])
                    target_list.Add(single_list[i].DeepCopy());
                else
                    target_list[i].fitness += single_list[i].fitness;

                if (single_list == Whole_List[Whole_List.Count - 1])
                    target_list[i].fitness = target_list[i].fitness / iter_Runs;
            }
        }
    }

    /// <summary>
    /// Mean fitness of the list; an empty list gives NaN.
    /// </summary>
    public float Calculate_Single_Mean(List<Individual> target_list)
    {
        float temp_mean = 0.0f;

        for (int j = 0; j < target_list.Count; j++)
        {
            temp_mean += target_list[j].fitness;
        }

        temp_mean /= target_list.Count;
        return temp_mean;

    }

    // Median
    public float Calculate_Float_Median(List<float> means)
    {
        // The list is not sorted here, so the entry at Count/2 is the middle value only when the
        // caller passes a sorted list.
        int middle = means.Count / 2;
        return means[middle];
    }
    /// <summary>
    /// Same rule as Calculate_Float_Median applied to fitness; temp is the same list object, not a
    /// copy.
    /// </summary>
    public float Calculate_Median(List<Individual> fitness_list)
    {
        List<Individual> temp = fitness_list;
        int middle = temp.Count / 2;
        return temp[middle].fitness;
    }

    //File Writers
    public void Print_In_File_FinalStats()
    {
        // fitness_means is written as a comma-joined line after the bounds and summary lines; the
        // writer trims the final comma.
        string allFeat;
        allFeat = FitListFloat_To_String(fitness_means);

        Write_MeanBestFitness_WithStats(allFeat);
    }
    //File Writer
    public void Write_To_File(string info, string name)
    {

        // Overwrites name.txt in a fixed output folder; the using block closes the file even when
        // an exception is thrown.
        using (StreamWriter sw = new StreamWriter("C:\\cygwin64\\home\\GA_Tests\\" + name+".txt", false))
        {
            sw.WriteLine(info);
        }

    }

    private void Write_Seed_To_File(string info, string name)
    {
        // Overwrites the seed file in the folder the ReadSeed methods read from.
        using (StreamWriter sw = new StreamWriter("C:\\Users\\Researcher\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\" + name + ".txt", false))
        {
            sw.WriteLine(info);
        }
    }

    /// <summary>
    /// Opens in append mode, so each call adds a line instead of replacing the file.
    /// </summary>
    public void WriteiRaceOutput(string info)
    {
        using (StreamWriter sw = new StreamWriter("C:\\Users\\Researcher\\Documents\\R\\win-library\\3.4\\irace\\tuning\\output.stdout", true))
        {
            sw.WriteLine(info);
        }
    }

    /// <summary>
    /// Opens in append mode, so each TestAgainstExact round adds lines.
    /// </summary>
    private void Write_One_Round_GA_Exact_OnFile(string info)
    {
        using (StreamWriter sw = new StreamWriter("C:\\Users\\Researcher\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\GA_vs_Exact.txt", true))
        {
            sw.WriteLine(info);
        }
    }

    /// <summary>
    /// Appends three lines to the per-run file: the best-fitness bounds, the run settings followed
    /// by three literal zeros, and info with its last character removed. The file is reopened in
    /// append mode for each line.
    /// </summary>
    private void Write_Run_In_File(string info,int run_num)
    {

        string run_stats = string.Empty;
        run_stats += smallestFit_BestFitness + "," + biggestFit_BestFitness;
            
        using (StreamWriter sw = new StreamWriter("C:\\Users\\Researcher\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\FitnessPerGen_Run" + run_num + ".txt", true))
        {
            sw.WriteLine(run_stats);
        }

        string iteration = string.Empty;
        iteration += num_gen + "," + num_pop + "," + Xrate + "," + tourSize + "," + numQuestsTotal + ","+0+","+0+","+0;
        using (StreamWriter sw = new StreamWriter("C:\\Users\\Researcher\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\FitnessPerGen_Run" + run_num + ".txt", true))
        {
            sw.WriteLine(iteration);
        }

        info = info.Remove(info.Length - 1);
        using (StreamWriter sw = new StreamWriter("C:\\Users\\Researcher\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\FitnessPerGen_Run" + run_num + ".txt", true))
        {
            sw.WriteLine(info);
        }
    
    }

    /// <summary>
    /// Appends three lines to the best-fitness summary file. The first holds the bounds, the second
    /// the settings followed by mean, median, spread and combo diversity, and the third info with
    /// its trailing comma removed. Empty info makes Remove(-1) throw.
    /// </summary>
    private void Write_MeanBestFitness_WithStats(string info)
    {

        string run_stats = string.Empty;
        run_stats += smallestFit_BestFitness + "," + biggestFit_BestFitness;

        using (StreamWriter sw = new StreamWriter("C:\\Users\\Researcher\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\BestFitnessPerGen.txt", true))
        {
            sw.WriteLine(run_stats);
        }

        string iteration = string.Empty;
        iteration += num_gen + "," + num_pop + "," + Xrate + "," + tourSize + "," + numQuestsTotal+"," + best_mean +","+ best_median +","+ deviation_best +","+mean_dif_in_combos;
        using (StreamWriter sw = new StreamWriter("C:\\Users\\Researcher\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\BestFitnessPerGen.txt", true))
        {
            sw.WriteLine(iteration);
        }

        info = info.Remove(info.Length - 1);
        using (StreamWriter sw = new StreamWriter("C:\\Users\\Researcher\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\BestFitnessPerGen.txt", true))
        {
            sw.WriteLine(info);
        }
    }

   
    /// <summary>
    /// Same three-line layout as the best-fitness writer, using the worst-fitness bounds and
    /// statistics and omitting the combo diversity field.
    /// </summary>
    private void Write_MeanWorstFitness_WithStats(string info)
    {

        string run_stats = string.Empty;
        run_stats += smallestFit_WorstFitness + "," + biggestFit_WorstFitness;

        using (StreamWriter sw = new StreamWriter("C:\\Users\\Researcher\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\WorstFitnessPerGen.txt", true))
        {
            sw.WriteLine(run_stats);
        }

        string iteration = string.Empty;
        iteration += num_gen + "," + num_pop + "," + Xrate + "," + tourSize + "," + numQuestsTotal+"," + worst_mean +","+ worst_median +","+ deviation_worst;
        using (StreamWriter sw = new StreamWriter("C:\\Users\\Researcher\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\WorstFitnessPerGen.txt", true))
        {
            sw.WriteLine(iteration);
        }

        info = info.Remove(info.Length - 1);
        using (StreamWriter sw = new StreamWriter("C:\\Users\\Researcher\\Desktop\\DissertationGame\\OldLady\\Assets\\GraphFiles\\WorstFitnessPerGen.txt", true))
        {
            sw.WriteLine(info);
        }
    }


    //ToFeature Methods
    public string FitList_To_String(List<Individual> target_list)
    {
        // Every fitness is followed by a comma, including the last one, which the file writers
        // trim.
        string featureString = string.Empty;
        foreach (Individual f in target_list)
        {
            featureString += f.fitness + ",";
        }

        return featureString;
    }
    public string FitListFloat_To_String(List<float> target_list)
    {
        string featureString = string.Empty;
        foreach (float f in target_list)
        {
            featureString += f + ",";
        }

        return featureString;
    }
    /// <summary>
    /// Returns the square root of the mean squared deviation from target_mean, dividing by the
    /// count; [2,4,6] with mean 4 gives sqrt(8/3), about 1.63. The value is not further divided by
    /// the square root of the count.
    /// </summary>
    public float CalculateStandardFloatError(List<float> means, float target_mean)
    {
        float temp_deviation = 0.0f;
        for (int i = 0; i < means.Count; i++)
        {
            float dif_squared = Mathf.Pow((means[i] - target_mean), 2);

            temp_deviation += dif_squared;
        }
        temp_deviation /= means.Count;
        temp_deviation = Mathf.Sqrt(temp_deviation);
        return temp_deviation;
    }
        /// <summary>
        /// Divides by Count-1 instead, so fitnesses 2, 4 and 6 give sqrt(8/2) = 2; a single entry
        /// gives 0/0, which is NaN.
        /// </summary>
        public float CalculateStandardError(List<Individual> target_list, float target_mean)
    {
        float temp_deviation = 0.0f;
        for (int i = 0; i < target_list.Count; i++)
        {
            temp_deviation += Mathf.Pow((target_list[i].fitness - target_mean), 2);
        }
        temp_deviation /= (target_list.Count - 1);
        temp_deviation = Mathf.Sqrt(temp_deviation);
        return temp_deviation;
    }

    public void DebugPopulations(List<Individual> pop)
    {
        foreach (Individual i in pop)
        {
            string questsString = string.Empty;
            foreach (QuestEssentials q in i.ProposedQuests)
            {
                questsString += q.id + ",";
            }
        }
    }

    /// <summary>
    /// Logs the id, the fitness, the quest ids with a trailing comma and the three total alignment
    /// values on one line.
    /// </summary>
    public void DebugIndividual(Individual ind)
    {
        string questsString = string.Empty;
        foreach (QuestEssentials q in ind.ProposedQuests)
                      {
            questsString += q.id + ",";
                      }

        Debug.Log("Individual " +ind.id+ " Fitness: "+ind.fitness+ " Combination: " + questsString+ "Alignment: D = "+ind.TotalAligment.typeValues[0] +" S = "+ ind.TotalAligment.typeValues[1]+" N = "+ind.TotalAligment.typeValues[2]);

    }

    /// <summary>
    /// Formats an individual as "fitness;ids;a0,a1,a2;", so fitness 3.5 with quests 2 and 7 starts
    /// "3.5;2,7;". An individual with no quests makes Remove(-1) throw.
    /// </summary>
    public string StringIndividual(Individual ind)
    {
        string questsString = string.Empty;
        foreach (QuestEssentials q in ind.ProposedQuests)
        {
            questsString += q.id + ",";
        }
        questsString = questsString.Remove(questsString.Length - 1);

        string final = string.Empty;
        final += ind.fitness + ";" + questsString+";"+ind.TotalAligment.typeValues[0]+","+ ind.TotalAligment.typeValues[1]+","+ind.TotalAligment.typeValues[2]+";";
        return final;

    }

}
