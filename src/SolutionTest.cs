/*
 * Calls Solution.DoIt once when this component starts.
 */
using UnityEngine;

public class SolutionTest : MonoBehaviour
{
    void Start()
    {
        Solution.DoIt();
    }
}
