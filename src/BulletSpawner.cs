/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class BulletSpawner : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
