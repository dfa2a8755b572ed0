using UnityEngine;

public class UnlockOnContact : MonoBehaviour
{
    private Rigidbody mRigidBody;

    // Start is called before the first frame update
    void Start()
    {
        mRigidBody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnCollisionEnter(Collision collision)
    {
        // The body stays kinematic until its first collision, and nothing here sets it back.
        mRigidBody.isKinematic = false;
    }
}
