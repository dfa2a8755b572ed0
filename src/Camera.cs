/*
 * Keeps the camera trailing the target. Reset snaps it five units above the target and five back
 * along world z. Each physics step then eases it toward a point behind and above the target's
 * facing, always aimed at the target.
 */
using UnityEngine;

public class Camera : MonoBehaviour
{
    [SerializeField]
    private GameObject Target;

    // Start is called before the first frame update
    void Start()
    {
        Reset();
    }

    void Reset()
    {
        Vector3 offset = new Vector3(0.0f, -5.0f, 5.0f);

        this.transform.position = (Target.transform.position - offset);
        this.transform.LookAt(Target.transform);
    }

    void FixedUpdate()
    {
        Vector3 offset = new Vector3(0.0f, -5.0f, 5.0f);

        Vector3 desiredPosition = Target.transform.position;
        desiredPosition = (desiredPosition - (Target.transform.forward * offset.z));
        desiredPosition.y += 5.0f;

        // Moves one fifth of the remaining gap per fixed step, so a 10-unit gap closes by 2, then
        // 1.6, and so on, smoothing sudden turns.
        Vector3 tween = ((desiredPosition - this.transform.position) / 5.0f);
        desiredPosition = (this.transform.position + tween);

        this.transform.position = desiredPosition;
        this.transform.LookAt(Target.transform);
    }
}
