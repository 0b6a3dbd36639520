/*
 * Holds the player's three-axis alignment and counts how it changes. Start zeroes the counters and
 * the alignment, so the model is only ready once Unity has run Start. Additive changes add to
 * alignmentModifications and hard sets add to alignmentHardSets. The WithHistory variants first
 * push the current typeValues onto alignmentHistory.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerModel : MonoBehaviour {

    public Text aligmentDisplay;
    public Alignment playerAligment;
    public int alignmentModifications = 0;
    public int alignmentHardSets = 0;
    public int HistorySize = 0;
    ArrayList alignmentHistory = new ArrayList();

    // Use this for initialization
    void Start()
    {
        alignmentModifications = 0;
        alignmentHardSets = 0;
        HistorySize = 0;
        playerAligment = new Alignment(0.0f, 0.0f, 0.0f);
    }

    void FixedUpdate()
    {
        
    }

    public void UpdatePlayerAlignmentWithHistory(float dModifier, float sModifier, float nModifier)
    {
        // HistorySize records the count before the push, so it lags one entry behind: after the
        // first call it reads 0 while the history holds one entry.
        HistorySize = alignmentHistory.Count;
        alignmentHistory.Add(playerAligment.typeValues);
        playerAligment.ModifyAlignmentByAmmount(dModifier, sModifier, nModifier);
        alignmentModifications++;
    }

    public void SetPlayerAlignmentWithHistory(float dModifier, float sModifier, float nModifier)
    {
        HistorySize = alignmentHistory.Count;
        alignmentHistory.Add(playerAligment.typeValues);
        playerAligment.SetAlignment(dModifier, sModifier, nModifier);
        alignmentHardSets++;
    }

    public void UpdatePlayerAlignment(float dModifier, float sModifier, float nModifier)
    {
        playerAligment.ModifyAlignmentByAmmount(dModifier, sModifier, nModifier);
        alignmentModifications++;
    }

    public void SetPlayerAlignment(float dModifier, float sModifier, float nModifier)
    {
        playerAligment.SetAlignment(dModifier, sModifier, nModifier);
        alignmentHardSets++;
    }

    public int GetTotalAligmentChanges()
    {
        return alignmentModifications + alignmentHardSets;
    }
}
