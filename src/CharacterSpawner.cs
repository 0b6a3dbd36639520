/*
 * Instantiates a prefab at one of the configured spawn transforms, chosen by index.
 */
using UnityEngine;

public class CharacterSpawner : MonoBehaviour
{
    public Transform[] transforms;

    public void SpawnCharacter(Transform prefab, int positionID = 0)
    {
        Vector3 spawnPosition = Vector3.zero;

        // An index outside the array or a null slot falls back to the world origin; for example,
        // index 5 with three transforms spawns at (0,0,0).
        if (positionID < transforms.Length
                && positionID >= 0
                && transforms[positionID] != null)
        {
            spawnPosition = transforms[positionID].position;
        }

        //Spawn actor here.
        Instantiate(prefab, spawnPosition, Quaternion.identity);
    }

}
