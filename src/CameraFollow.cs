/*
 * Eases the camera toward a named object plus an offset on every physics step.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public string playerName = "Rita";
    public float Followspeed = .125f;

    public Vector3 offset;

    void FixedUpdate()
    {
        Vector3 desiredPosition = GameObject.Find(playerName).transform.position + offset;
        // Covers a fixed fraction of the remaining gap each step; an 8-unit gap shrinks by 1 at
        // 0.125.
        Vector3 smoothedPosition = Vector3.Lerp(transform.position, desiredPosition, Followspeed);
        transform.position = smoothedPosition;

    }
}
