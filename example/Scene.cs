using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    private readonly GameObject mRacecar;
    private readonly GameObject mTitleScreen;
    private readonly GameObject mResetScreen;
    private readonly GameObject mEgg;
    private readonly GameObject mCamera;
    private readonly GameObject mProp;
    /// <summary>
    /// Index order follows wheelNames, and Step reports torque from 2 (rear left) and steering from
    /// 0 (front left).
    /// </summary>
    private readonly WheelCollider[] mWheelColliders = new WheelCollider[4];
    private readonly Text[] mTexts = new Text[4];
    private readonly AudioSource mEngine;
    /// <summary>
    /// HashSet.Add is false for repeats, so Frame sends OnEnable and Start once per object, on its
    /// first active frame.
    /// </summary>
    private readonly HashSet<GameObject> mStarted = new HashSet<GameObject>();

    public Scene()
    {
        // The scene, axes and quit flag are static, and without clearing them GameObject.Find
        // could return objects from an earlier Scene.
        GameObject.scene.Clear();
        Input.axes.Clear();
        Application.quitRequested = false;

        mRacecar = Make("racecar", null, 0.5f);
        mRacecar.AddComponent<Rigidbody>();
        Racecar racecar = mRacecar.AddComponent<Racecar>();
        Make("primary_body", mRacecar).AddComponent<Collider>();
        GameObject[] wheels = new GameObject[4];
        string[] wheelNames = { "front_left", "front_right", "rear_left", "rear_right" };
        for (int i = 0; i < 4; i++)
        {
            mWheelColliders[i] = Make(wheelNames[i] + "_collider", mRacecar).AddComponent<WheelCollider>();
            wheels[i] = Make(wheelNames[i] + "_wheel", mRacecar);
        }
        mEngine = Sound("engine", mRacecar);
        Make("dummy_car").AddComponent<Rigidbody>().inertiaTensor = new Vector3(1.0f, 1.0f, 1.0f);

        mEgg = Make("egg_mesh");
        Egg egg = mEgg.AddComponent<Egg>();
        mEgg.AddComponent<Rigidbody>();
        mEgg.AddComponent<MeshRenderer>();
        Set(egg, "FriedEggPrefab", Make("fried_egg"), "DoubleFriedEggPrefab", Make("double_fried_egg"), "SplatAudio", new[] { Sound("splat", mEgg), Sound("big_splat", mEgg) });
        // Find skips inactive objects, so both prefabs are looked up before being deactivated;
        // once inactive, they get no frame messages.
        GameObject.Find("fried_egg").SetActive(false);
        GameObject.Find("double_fried_egg").SetActive(false);
        Make("ground");

        mTitleScreen = Make("title_screen");
        mTitleScreen.AddComponent<TitleScene>();
        mResetScreen = Make("reset_screen");
        mResetScreen.SetActive(false);
        mCamera = Make("camera");
        Set(mCamera.AddComponent<Camera>(), "Target", mRacecar);
        Set(Make("reset_manager").AddComponent<ResetManager>(), "ResetScreen", mResetScreen, "Racecar", mRacecar, "Egg", mEgg, "Camera", mCamera);
        for (int i = 0; i < 8; i++)
        {
            Set(Make("checkpoint" + i).AddComponent<Checkpoint>(), "CheckpointID", i);
        }
        string[] textNames = { "LapCounterText", "LapTimeText", "BestLapText", "LastLapText" };
        for (int i = 0; i < 4; i++)
        {
            // Stores each Text in mTexts, in textNames order, and in the racecar field of that
            // name.
            Set(racecar, textNames[i], mTexts[i] = Make(textNames[i]).AddComponent<Text>());
        }
        mTexts[2].text = "Best: --:--";

        mProp = Make("prop");
        mProp.AddComponent<UnlockOnContact>();
        mProp.AddComponent<Rigidbody>().isKinematic = true;

        Set(racecar, "TitleScreen", mTitleScreen, "WheelObjects", wheels, "WheelColliders", mWheelColliders,
            "CenterOfMass", Make("center_of_mass", mRacecar, 0.2f).transform,
            "SpawnPoint", Make("spawn_point", null, 0.5f).transform, "EggSpawnPoint", Make("egg_spawn_point", null, 1.5f).transform,
            "AudioCarHorn", Sound("horn", mRacecar), "AudioCheckpoint", Sound("checkpoint", mRacecar), "AudioCarEngine", mEngine);
    }

    public string Step(string line)
    {
        // A line mixes name=value settings, enter A B, hit A B, wait N, Reset and KeyCode names.
        // An unknown word makes Enum.Parse throw, and so does a missing word after enter, hit or
        // wait.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        List<Action> contacts = new List<Action>();
        int wait = 0;
        for (int i = 0; i < words.Length; i++)
        {
            string[] setting = words[i].Split('=');
            if (setting.Length == 2)
            {
                float value = float.Parse(setting[1], CultureInfo.InvariantCulture);
                if (setting[0] == "speed")
                {
                    // Speed is along the car's facing: speed=10 with no rotation gives (0, 0, 10),
                    // which Frame turns into 0.2 units a frame.
                    mRacecar.GetComponent<Rigidbody>().velocity = mRacecar.transform.forward * value;
                }
                else
                {
                    // Axes persist across Step calls; only the constructor clears them.
                    Input.axes[setting[0]] = value;
                }
            }
            else if (words[i] == "enter")
            {
                // Both names resolve now, and the queued lambda sends the message in the first
                // frame, after FixedUpdate.
                GameObject trigger = GameObject.Find(words[++i]);
                Collider collider = GameObject.Find(words[++i]).GetComponent<Collider>();
                contacts.Add(() => trigger.SendMessage("OnTriggerEnter", collider));
            }
            else if (words[i] == "hit")
            {
                GameObject target = GameObject.Find(words[++i]);
                Collision collision = new Collision { gameObject = GameObject.Find(words[++i]) };
                contacts.Add(() => target.SendMessage("OnCollisionEnter", collision));
            }
            else if (words[i] == "wait")
            {
                wait = int.Parse(words[++i]);
            }
            else if (words[i] == "Reset")
            {
                Input.buttonsDown.Add("Reset");
            }
            else
            {
                Input.keysDown.Add(Enum.Parse<KeyCode>(words[i]));
            }
        }

        // Contacts and keys belong to the first frame only; the extra frames get no contacts and,
        // since Frame clears keys, no keys.
        Frame(contacts);
        for (int i = 0; i < wait; i++)
        {
            Frame(new List<Action>());
        }

        string screen = mTitleScreen.activeSelf ? "title" : mResetScreen.activeSelf ? "reset" : "race";
        return string.Join(" | ", screen, mTexts[0].text, mTexts[1].text, mTexts[2].text, mTexts[3].text,
            $"motor {mWheelColliders[2].motorTorque} brake {mWheelColliders[2].brakeTorque} steer {mWheelColliders[0].steerAngle}",
            $"pitch {mEngine.pitch:F2}", mEgg.GetComponent<MeshRenderer>().enabled ? "egg shown" : "egg hidden",
            "camera " + mCamera.transform.position, "fried eggs " + GameObject.scene.Count(gameObject => gameObject.name.EndsWith("(Clone)")),
            mProp.GetComponent<Rigidbody>().isKinematic ? "prop locked" : "prop free");
    }

    private void Frame(List<Action> contacts)
    {
        Send(mStarted.Add, "OnEnable", "Start");
        Send(gameObject => true, "FixedUpdate");
        // Only the car moves, and it moves after FixedUpdate so a velocity set there counts in the
        // same frame: (0, 0, 10) × 0.02 adds 0.2 to z. Its children keep their positions.
        mRacecar.transform.position += mRacecar.GetComponent<Rigidbody>().velocity * Time.fixedDeltaTime;
        contacts.ForEach(contact => contact());
        Send(gameObject => true, "Update");
        Input.keysDown.Clear();
        Input.buttonsDown.Clear();
    }

    /// <summary>
    /// Iterates a copy, so objects created by a message, such as clones, don't break the loop and
    /// first get messages next frame. An object deactivated earlier in the same pass is skipped.
    /// </summary>
    private static void Send(Func<GameObject, bool> filter, params string[] methodNames)
    {
        foreach (GameObject gameObject in GameObject.scene.ToArray())
        {
            if (gameObject.activeSelf && filter(gameObject))
            {
                foreach (string methodName in methodNames)
                {
                    gameObject.SendMessage(methodName);
                }
            }
        }
    }

    private static GameObject Make(string name, GameObject parent = null, float height = 0.0f)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.position = new Vector3(0.0f, height, 0.0f);
        return gameObject;
    }

    private static AudioSource Sound(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<AudioSource>();
    }

    private static void Set(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Fields come as name, value pairs and must be private instance fields. A public or
            // missing name makes GetField return null and SetValue throw, and an odd count throws
            // on fields[i + 1].
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
    }
}
