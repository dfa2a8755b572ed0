/*
 * Drives the car from player input and keeps lap timing and the lap display. Checkpoint triggers
 * call SetCheckpoint, which only accepts checkpoints in order; crossing checkpoint 0 starts timing
 * or completes a lap. The egg calls SetEggBroken to freeze the clock. ResetManager calls
 * Reset(true) to return the car and the egg named egg_mesh to their spawn points.
 */
using UnityEngine;
using UnityEngine.UI;

public class Racecar : MonoBehaviour
{
    [SerializeField]
    private float MaximumEngineTorque = 100.0f;

    [SerializeField]
    private float MaximumBrakeTorque = 200.0f;

    [SerializeField]
    private float MaximumSteeringAngle = 20.0f;

    [SerializeField]
    private float MaximumSteeringAngleAtSpeed = 15.0f;

    [SerializeField]
    private float MaximumSteeringSpeed = 10.0f;

    /// <summary>
    /// Indices into WheelColliders, matching the Wheel enum: rear wheels drive and brake, and front
    /// wheels steer.
    /// </summary>
    [SerializeField]
    private int[] DriveWheels = new int[2] {2, 3};

    [SerializeField]
    private int[] BrakeWheels = new int[2] { 2, 3 };

    [SerializeField]
    private int[] SteerWheels = new int[2] { 0, 1 };

    [SerializeField]
    private GameObject TitleScreen;

    [SerializeField]
    private GameObject[] WheelObjects;

    [SerializeField]
    private WheelCollider[] WheelColliders;

    [SerializeField]
    private Transform CenterOfMass;

    [SerializeField]
    private Transform SpawnPoint;

    [SerializeField]
    private Transform EggSpawnPoint;

    private GameObject mEgg;

    [SerializeField]
    private Text LapCounterText;

    [SerializeField]
    private Text LapTimeText;

    [SerializeField]
    private Text BestLapText;

    [SerializeField]
    private Text LastLapText;

    [SerializeField]
    private AudioSource AudioCarHorn;

    [SerializeField]
    private AudioSource AudioCheckpoint;
    [SerializeField]
    private AudioSource AudioCarEngine;

    enum Wheel
    {
        FrontLeft = 0,
        FrontRight = 1,
        RearLeft = 2,
        RearRight = 3,
    };

    /// <summary>
    /// Negative lap times mean no time yet and are shown as --:--.
    /// </summary>
    private bool mIsEggBroken = false;
    private bool mStartedRacing = false;
    private int mCheckpoint = 0;
    private int mLapCounter = 0;
    private float mLapTime = 0.0f;
    private float mLastLapTime = -1.0f;
    private float mBestLapTime = -1.0f;

    // Start is called before the first frame update
    void Start()
    {
        Rigidbody carBody = GetComponent<Rigidbody>();
        carBody.centerOfMass = CenterOfMass.localPosition;
        GameObject dummyCar = GameObject.Find("dummy_car");
        // The inertia tensor is copied from the dummy_car Rigidbody before that object is
        // disabled, so its tensor is still available when read.
        carBody.inertiaTensor = dummyCar.GetComponent<Rigidbody>().inertiaTensor;
        dummyCar.SetActive(false);

        mEgg = GameObject.Find("egg_mesh");

        Reset(false);
    }

    void Reset(bool resetNoise)
    {
        Rigidbody carBody = GetComponent<Rigidbody>();
        carBody.velocity = Vector3.zero;
        carBody.angularVelocity = Vector3.zero;
        carBody.centerOfMass = CenterOfMass.localPosition;
        transform.position = SpawnPoint.position;
        transform.rotation = SpawnPoint.rotation;

        mEgg.transform.position = EggSpawnPoint.position;
        mEgg.transform.rotation = EggSpawnPoint.rotation;
        Rigidbody eggBody = mEgg.GetComponent<Rigidbody>();
        eggBody.velocity = Vector3.zero;
        eggBody.angularVelocity = Vector3.zero;

        mStartedRacing = false;
        mIsEggBroken = false;
        mCheckpoint = 0;
        mLapCounter = 0;
        // The lap time stays at -1, shown as --:--, until the car crosses checkpoint 0.
        // mBestLapTime is not cleared, so the best lap survives resets.
        mLapTime = -1.0f;
        mLastLapTime = -1.0f;

        LapCounterText.text = "Lap: " + (mLapCounter + 1);
        LapTimeText.text = "Time: " + SecondsToDisplayString(mLapTime);
        LastLapText.text = "Last: " + SecondsToDisplayString(mLastLapTime);

        if (resetNoise)
        {
            AudioCarHorn.Play();
            AudioCarEngine.Play();
        }
    }

    public void SetCheckpoint(int checkpoint)
    {
        // Only the next checkpoint in sequence advances progress, so skipping or revisiting
        // checkpoints does not count.
        if (checkpoint == mCheckpoint + 1)
        {
            mCheckpoint = checkpoint;
            Debug.Log("Checkpoint Update: " + checkpoint);
        }

        // After crossing the last checkpoint, set the checkpoint to
        // 0 which means we have completed a lap.
        if (checkpoint == 0)
        {
            // Only apply lap times when the egg has not been broken.
            if (mCheckpoint == 7 && !mIsEggBroken)
            {
                mLastLapTime = mLapTime;
                LastLapText.text = "Last: " + SecondsToDisplayString(mLastLapTime);

                if ((mLapTime < mBestLapTime) || (mBestLapTime < 0.0f))
                {
                    mBestLapTime = mLapTime;
                    BestLapText.text = "Best: " + SecondsToDisplayString(mBestLapTime);
                }

                mLapTime = 0.0f;
                mLapCounter++;

                LapCounterText.text = "Lap: " + (mLapCounter + 1);
                LapTimeText.text = "Time: " + SecondsToDisplayString(mLapTime);
                AudioCheckpoint.Play();

                Debug.Log("Completed Lap: " + (mLapCounter));
            }

            // The first crossing of 0 after a reset starts the clock. This runs after the lap
            // check, so the first crossing never records a lap.
            if (!mStartedRacing)
            {
                mLapTime = 0.0f;
                mLapCounter = 0;
                LapTimeText.text = "Time: " + SecondsToDisplayString(mLapTime);
                mStartedRacing = true;
            }
            mCheckpoint = 0;
        }
    }

    void SetEggBroken()
    {
        mIsEggBroken = true;
    }

    private void FixedUpdate()
    {
        if (mStartedRacing && !mIsEggBroken)
        {
            // Time accrues in fixed steps and stops while the egg is broken or the title screen
            // has halted racing.
            mLapTime += Time.fixedDeltaTime;
            LapTimeText.text = "Time: " + SecondsToDisplayString(mLapTime);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Input is ignored while the title screen is shown.
        if (TitleScreen.activeSelf)
        {
            return;
        }

        Debug.Log("Racing Time");

        float Throttle = Mathf.Clamp(Input.GetAxis("Throttle"), 0.0f, 1.0f);
        float Brake = Mathf.Clamp(Input.GetAxis("Brake"), 0.0f, 1.0f);
        float Steer = Mathf.Clamp(Input.GetAxis("Horizontal"), -1.0f, 1.0f);

        float speed = GetComponent<Rigidbody>().velocity.magnitude;

        // Lerp clamps its factor to 0..1, so engine torque falls from four times the maximum at
        // rest to the maximum at 6 m/s and above. At 3 m/s it is 2.5 times, or 250 with the
        // default 100.
        float engineTorque = MaximumEngineTorque * Mathf.Lerp(4.0f, 1.0f, (speed / 6.0f));
        foreach (int WheelID in DriveWheels)
        {
            WheelColliders[WheelID].motorTorque = Throttle * engineTorque;
        }

        foreach (int WheelID in BrakeWheels)
        {
            WheelColliders[WheelID].brakeTorque = Brake * MaximumBrakeTorque;
        }

        // Steering narrows from 20 degrees at rest to 15 at 10 m/s and above; at 5 m/s it is 17.5.
        float steerAngle = Mathf.Lerp(MaximumSteeringAngle, MaximumSteeringAngleAtSpeed, speed / MaximumSteeringSpeed);
        foreach (int WheelID in SteerWheels)
        {
            WheelColliders[WheelID].steerAngle = Steer * steerAngle;
        }

        // Update Wheel Transforms
        Vector3 position = Vector3.zero;
        Quaternion rotation = Quaternion.identity;

        // Copies each collider's simulated pose onto its visible wheel mesh; four entries are
        // expected in both arrays.
        for (int i = 0; i < 4; i++)
        {
            WheelColliders[i].GetWorldPose(out position, out rotation);
            WheelObjects[i].transform.SetPositionAndRotation(position, rotation);
        }

        // Engine pitch rises linearly from 1 at rest to 4 at 20 m/s and stays there.
        AudioCarEngine.pitch = 1.0f + Mathf.Lerp(0.0f, 3.0f, speed / 20.0f);

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape returns to the title screen and stops the lap clock. TitleScene later
            // restarts the game through ResetManager.
            TitleScreen.SetActive(true);
            mStartedRacing = false;
            AudioCarEngine.Stop();
        }
    }

    void OnCollisionEnter(Collision collision)
    {

    }

    /// <summary>
    /// Formats seconds as MM:SS.mmm with zero padding, or --:-- for negative input. For example,
    /// 75.25 gives 01:15.250 and 5.5 gives 00:05.500.
    /// </summary>
    string SecondsToDisplayString(float input)
    {
        if (input < 0.0f)
        {
            return "--:--";
        }

        float seconds = input;
        string result = "";
        if (seconds > 60)
        {
            int minutes = (int)(seconds / 60.0f);
            seconds -= (60 * minutes);
            if (minutes < 10)
            {
                result += "0";
            }
            result += minutes + ":";
        }
        else
        {
            result += "00:";
        }

        int secondsWhole = (int)seconds;
        seconds -= secondsWhole;
        if (secondsWhole < 10)
        {
            result += "0";
        }
        result += secondsWhole + ".";

        // The fraction is truncated to whole milliseconds and padded to three digits.
        int millis = (int)(seconds * 1000);
        if (millis < 10)
        {
            result += "00";
        }
        else if (millis < 100)
        {
            result += "0";
        }
        result += millis;

        return result;
    }
}
