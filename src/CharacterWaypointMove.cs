/*
 * Walks a character from waypoint to waypoint at a fixed step per physics tick and turns it
 * smoothly toward a stored facing. Start hands the first waypoint to SwitchWaypoint, which
 * remembers the waypoint being left and sets the new target. FixedUpdate steps along the direction
 * stored by SetDirection and, once within one unit of the target, asks that target's Waypoint for
 * the next one. PauseWalking and ResumeWalking, reached through the dialog callbacks, toggle
 * walking, cross-fade idle and walk, and face the tagged player or the target again.
 */
using UnityEngine;

[AddComponentMenu("ESE Character/Character Direction")]
public class CharacterWaypointMove : MonoBehaviour
{

    public float walkSpeed = 0.05f;
    public float turnSpeed = 0.05f;
    public GameObject firstWaypoint;
    private GameObject currentTargetWpt;
    private Vector3 direction;
    private Vector3 lookDir;
    private Quaternion newRotation;

    /// <summary>
    /// The waypoint left before reaching the current target; SwitchWaypoint skips it when it comes
    /// up as the next target.
    /// </summary>
    private GameObject oldWaypoint;
    public bool walking;

    // Use this for initialization
    public void Start()
    {
        SwitchWaypoint(firstWaypoint);
    }

    /// <summary>
    /// A waypoint equal to the one left before the current target is skipped, so the walker never
    /// turns straight back, unless the target can give no other one.
    /// </summary>
    public void SwitchWaypoint(GameObject newWaypoint)
    {
        if (newWaypoint != oldWaypoint)
        {
            oldWaypoint = currentTargetWpt;
            currentTargetWpt = newWaypoint;

            ResumeWalking();
        }
        else
        {
            Waypoint target = currentTargetWpt.GetComponent<Waypoint>();
            // Only a random pick among several waypoints can give another one; else it turns back.
            if (!target.returnRandomWpt || target.wptList.Length < 2)
            {
                oldWaypoint = null;
            }
            // Picks again from the same target; with oldWaypoint cleared, a repeat of the waypoint
            // just left is accepted on the next call.
            SwitchWaypoint(target.getNextWpt());
        }

    }

    public void ResumeWalking()
    {
        walking = true;
        gameObject.animation.CrossFade("walk");
        SetDirection(currentTargetWpt);
    }

    public void PauseWalking()
    {
        walking = false;
        gameObject.animation.CrossFade("idle");

        // While paused the character turns toward the object tagged Player instead of its
        // waypoint.
        SetDirection(GameObject.FindGameObjectWithTag("Player"));
    }

    public void SetDirection(GameObject target)
    {
        // The direction is fixed when set and not re-aimed while walking; the facing drops its
        // height part so the character only turns about the vertical axis.
        direction = target.transform.position - transform.position;
        lookDir = direction.normalized;
        lookDir.y = 0;

        newRotation = Quaternion.LookRotation(lookDir, Vector3.up);
    }

    public void FixedUpdate()
    {
        if (walking)
        {
            if (IsWaypointReached())
            {
                SwitchWaypoint(currentTargetWpt.GetComponent<Waypoint>().getNextWpt());
            }

            // Moves exactly walkSpeed units per tick, since the stored direction is normalized
            // here, e.g. 0.05 units per step by default.
            transform.position += direction.normalized * walkSpeed;


        }
        // Runs even while paused, so turning continues; turnSpeed is the Slerp fraction, e.g. 0.05
        // closes 5% of the remaining angle each tick.
        transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, turnSpeed);
    }

    private bool IsWaypointReached()
    {
        // Arrival is any 3D distance under one unit, so a height difference counts toward it.
        const float threshhold = 1.0f;
        return (Vector3.Distance(transform.position, currentTargetWpt.transform.position) < threshhold);
    }

    public void DidOpenDialog()
    {
        PauseWalking();
    }
    public void DidCloseDialog()
    {
        ResumeWalking();
    }
}
