/*
 * Turns the object about the world Z axis through its own position at 60 degrees per second.
 */
using UnityEngine;

public class RotationTrap : MonoBehaviour
{
    private float speed = 60;

    public void Update()
    {
        transform.RotateAround(transform.position, new Vector3(0f, 0f, 1f), -speed * Time.deltaTime);
    }
}
