/*
 * Pulls the camera back each frame toward the position it had at Awake, so any offset applied
 * elsewhere eases away.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class CameraResetter : MonoBehaviour
{
    private Vector3 startPos;

    public float speed;

    private void Awake()
    {
        startPos = transform.position;
    }

    public void LateUpdate()
    {
        // Moves a fraction of the remaining gap each frame; for example, speed 5 at 60 fps closes
        // about 8% per frame.
        transform.position = Vector3.Lerp(transform.position, startPos, Time.deltaTime * speed);
    }
}
