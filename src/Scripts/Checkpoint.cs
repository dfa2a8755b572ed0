using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    [SerializeField]
    private int CheckpointID;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // Only the car's primary_body collider counts; the message travels up to the Racecar's
        // SetCheckpoint.
        if (other.gameObject.name == "primary_body")
        {
            other.gameObject.SendMessageUpwards("SetCheckpoint", CheckpointID);
        }

    }
}
