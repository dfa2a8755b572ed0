/*
 * Coordinates game resets. The egg calls ResetRequired to show the reset screen, and the Reset
 * button or the title screen calls OnResetGame. OnResetGame hides the screen, reactivates the egg
 * and sends Reset to the car, egg and camera.
 */
using UnityEngine;

public class ResetManager : MonoBehaviour
{
    [SerializeField]
    private GameObject ResetScreen;

    [SerializeField]
    private GameObject Racecar;

    [SerializeField]
    private GameObject Egg;

    [SerializeField]
    private GameObject Camera;

    // Start is called before the first frame update
    void Start()
    {   

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Reset"))
        {
            OnResetGame();
        }
    }

    public void ResetRequired()
    {
        ResetScreen.SetActive(true);
    }

    public void OnResetGame()
    {
        ResetScreen.SetActive(false);
        // Passing true makes the car replay its horn and engine sounds.
        Racecar.SendMessage("Reset", true);
        Egg.SetActive(true);
        Egg.SendMessage("Reset");
        Camera.SendMessage("Reset");
    }
}
