using UnityEngine;

public class ObjectLocationReset : MonoBehaviour
{
    public Transform objectToRespawn; // The object to respawn when it reaches the threshold
    public float respawnThreshold = -10f; // Y-coordinate threshold for respawning
    private Vector3 initialPosition; // Initial position of the object

    void Start()
    {
        initialPosition = objectToRespawn.position; // Save initial position of the object
    }

    void Update()
    {
        // Check if the object has reached the respawn threshold
        if (objectToRespawn.position.y < respawnThreshold)
        {
            // Respawn the object to its initial position
            objectToRespawn.position = initialPosition;
        }
    }
}
