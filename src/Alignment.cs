/*
 * Holds three weights indexed in the order of the Type enum (Diurnal 0, Synthetic 1, Nocturnal 2).
 * Its setters either store the values as given or rescale them so the three sum to 1.
 */
using UnityEngine;

[System.Serializable]
public class Alignment
{
    public enum Type {Diurnal, Synthetic, Nocturnal}

    public float[] typeValues = new float[3];

    public Alignment() {
      typeValues[0] = 0.0f;
      typeValues[1] = 0.0f;
      typeValues[2] = 0.0f;
    }

    public Alignment(float dValue, float sValue, float nValue) {
      typeValues[0] = dValue;
      typeValues[1] = sValue;
      typeValues[2] = nValue;
    }

    public float GetAlignmentByType(Type type) {
      return typeValues[(int)type];
    }

    public float GetAlignmentByInt(int index){
      return typeValues[index];
    }

    /// <summary>
    /// Divides each value by the total of all three so they sum to 1. For example, 2, 1, 1 becomes
    /// 0.5, 0.25, 0.25.
    /// </summary>
    public void SetAlignment(float dValue, float sValue, float nValue) {
      float sum = dValue+sValue+nValue;

      typeValues[0] = dValue/sum;
      typeValues[1] = sValue/sum;
      typeValues[2] = nValue/sum;
    }

    public void SetAlignmentFirm(float dValue, float sValue, float nValue) {
      typeValues[0] = dValue;
      typeValues[1] = sValue;
      typeValues[2] = nValue;
    }

    /// <summary>
    /// Averages each current weight with 0.05 times its modifier, then renormalizes. From 0.5,
    /// 0.25, 0.25 with modifiers 1, 0, 0 this gives 0.275, 0.125, 0.125, with sum 0.525, so the
    /// result is about 0.524, 0.238, 0.238.
    /// </summary>
    public void ModifyAlignmentByAmmount(float dModifier, float sModifier, float nModifier) {

      float modifierChoice = 0.05f;

      float dValue = (typeValues[0]+dModifier*modifierChoice )/ 2.0f;
      float sValue = (typeValues[1]+sModifier*modifierChoice )/2.0f;;
      float nValue = (typeValues[2]+nModifier*modifierChoice )/2.0f;;

      float sum = dValue+sValue+nValue;

      typeValues[0] = dValue/sum;
      typeValues[1] = sValue/sum;
      typeValues[2] = nValue/sum;
  }
  
}
