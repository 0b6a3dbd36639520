/*
 * A component with no behaviour; it only declares an empty constructor.
 */
using QuestSystem;
using UnityEngine;

public class ForcingGAonStart : MonoBehaviour
{
    public ForcingGAonStart()
    {

    }
}
