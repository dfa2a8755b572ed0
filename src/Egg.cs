/*
 * Breaks the egg the first time it touches anything other than the car. It then plays a random
 * splat sound, has the ResetManager show its reset screen and tells the car to stop lap timing. It
 * also drops a fried egg prefab on the ground below and hides its own mesh. Reset makes it whole
 * and visible again.
 */
using UnityEngine;

public class Egg : MonoBehaviour
{
    [SerializeField]
    private GameObject FriedEggPrefab;

    [SerializeField]
    private GameObject DoubleFriedEggPrefab;

    [SerializeField]
    private AudioSource[] SplatAudio;

    private bool mIsBroken;

    // Start is called before the first frame update
    void Start()
    {
        mIsBroken = false;
    }

    void Reset()
    {
        mIsBroken = false;
        GetComponent<MeshRenderer>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        // Contacts with the car that carries the egg are ignored, so only a fall or a hit against
        // something else breaks it.
        if (collision.gameObject.name == "racecar")
        {
            return;
        }

        // mIsBroken stops a second collision from repeating the sound, messages and fried egg
        // until Reset clears it.
        if (!mIsBroken)
        {
            Debug.Log("Scrambled Eggcellence!");
            SplatAudio[Random.Range(0, SplatAudio.Length)].Play();
            FindObjectOfType<ResetManager>().SendMessage("ResetRequired");
            GameObject.Find("racecar").SendMessage("SetEggBroken");

            RaycastHit hit;
            if (Physics.Raycast(transform.position, -Vector3.up, out hit))
            {
                Quaternion rotation = Quaternion.Euler(-90.0f, Random.Range(0.0f, 359.0f), 0.0f);
                // The integer Random.Range excludes its upper bound and yields 1 to 9, so the
                // double fried egg appears with a 1 in 9 chance.
                Instantiate((Random.Range(1, 10) < 2) ? DoubleFriedEggPrefab : FriedEggPrefab, hit.point, rotation);
            }

            GetComponent<MeshRenderer>().enabled = false;
            mIsBroken = true;
        }
    }
}
