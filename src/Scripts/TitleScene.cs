/*
 * Runs the title screen. After about ten frames it quits on Escape, or starts a game through
 * ResetManager on any confirm key or strong throttle, brake or steering input, then hides itself.
 */
using UnityEngine;

public class TitleScene : MonoBehaviour
{
    private int mFrameCounter;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        mFrameCounter++;
        // The counter restarts in OnEnable and blocks input for ten frames, so the Escape press
        // that opened this screen does not also quit.
        if (mFrameCounter > 10)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }

            if (Input.GetButtonDown("Reset") || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Space) || Input.GetAxis("Throttle") > 0.5f || Input.GetAxis("Brake") > 0.5f || Mathf.Abs(Input.GetAxis("Horizontal")) > 0.5f)
            {
                FindObjectOfType<ResetManager>().SendMessage("OnResetGame");
                gameObject.SetActive(false);
            }
        }
    }

    private void OnEnable()
    {
        mFrameCounter = 0;
    }
}
