/*
 * Watches for events and fires at its outgoing targets when one of them is listed in
 * incomingTypes. The events are collider enter, exit or stay from tagged objects, button presses,
 * startup, disabling, damage messages and every frame. Each event path goes through
 * DoActivateTriggerWithDelay, which checks the enable flag, the CanExecuteTrigger hook and the
 * cooldown, then schedules ActivateTriggerAndCount with Invoke. That method applies the counter
 * rules and calls ActivateTriggers, which passes each non-null target to ActivateTrigger(target),
 * or calls the no-argument ActivateTrigger when the list is empty. Subclasses override these
 * methods to act. The default action sends DoActivateTrigger to a GameObject target, so triggers
 * can chain.
 */
using UnityEngine;
using System;

[AddComponentMenu("ESE Triggers/Trigger")]
public class Trigger : MonoBehaviour, ITriggerType, ITrigger
{
	/// <summary>
	/// When true, ContinousLoop and InputPress activations run only while tagIsNear is set.
	/// Collider events always require a matching tag, whatever this flag says.
	/// </summary>
	public bool onlyTriggerWhenPlayerIsInside = true;
	/// <summary>
	/// An empty list matches every tag.
	/// </summary>
	public string[] tagsToBeTriggeredBy = new string[1] { "Player" };
	/// <summary>
	/// An empty list makes Start log an error, and then no event type matches.
	/// </summary>
	public TriggerType[] incomingTypes = new TriggerType[1] {TriggerType.OnTriggerEnter};    

	/// <summary>
	/// An empty array sends activation to the no-argument ActivateTrigger; null entries are skipped
	/// with a warning.
	/// </summary>
	public UnityEngine.Object[] outgoingTargets = new UnityEngine.Object[1];
    /// <summary>
    /// Without the Counter type, each scheduled activation decrements this while it is above -1,
    /// and fires only when it reaches exactly 0 or when repeatTrigger is set. With the default 1,
    /// the first activation fires and later ones drop to -1 and stop. A start of 3 fires on the
    /// third activation; a start of 0 or less never fires.
    /// </summary>
    public int triggerCount = 1;
	/// <summary>
	/// Start sets this to Time.time minus cooldownTime, so the first activation passes the cooldown
	/// check at once.
	/// </summary>
	private float lastExecutionTime= 0.0f;
    /// <summary>
    /// Used only with the Counter type: each activation fires while triggerCount is at least this
    /// value, and triggerCount is never changed in that mode.
    /// </summary>
    public int maxTriggerCount = 0;
    /// <summary>
    /// Measured from when an activation is scheduled, not from when its delayed action runs.
    /// </summary>
    public float cooldownTime = 0.0f;
    /// <summary>
    /// Seconds that Invoke waits before ActivateTriggerAndCount runs.
    /// </summary>
    public float delay = 0f;
    public bool repeatTrigger;
    /// <summary>
    /// Checked before the cooldown; EnableTrigger turns it on, off or to its opposite.
    /// </summary>
    public bool canBeTriggered = true;

    public ButtonNames[] buttonsToTrigger;

    /// <summary>
    /// Set by enter and stay events from a matching tag, and cleared by any matching exit until the
    /// next stay event sets it again.
    /// </summary>
    protected bool tagIsNear;

    /// <summary>
    /// Only logs and changes nothing. It warns when the first target slot is empty or when an entry
    /// is null. It logs each active GameObject target that cannot be found by name, unless this
    /// object has a Spawner.
    /// </summary>
    void CheckTargets()
    {
        if (outgoingTargets[0])
        {
            foreach (UnityEngine.Object obj in outgoingTargets)
            {
                if (obj != null)
                {
                    GameObject go = obj as GameObject;

                    // GameObject.Find returns only active objects, so an inactive target is left
                    // out of this check.
                    if (go && !GameObject.Find(go.name) && !gameObject.GetComponent<Spawner>() && go.active)
                    {
                        Debug.Log(this.name + " could not find trigger target with name: " + go.name, gameObject);
                    }
                }
                else
                {
                    Debug.LogWarning(this.name + " tried to trigger a null object!", gameObject);
                }
            }
        }
        else
        {
            Debug.LogWarning(this.name + " is setup without targets and yet have a size > 0", gameObject);
        }
    }

    public virtual void Start()
    {
        lastExecutionTime = Time.time - cooldownTime;

        // An empty target list skips the check, because activation then goes to the no-argument
        // ActivateTrigger.
        if (incomingTypes.Length == 0)
        {
            Debug.LogError("I am " + this.name + " and have a trigger with no type!", gameObject);
        }
        else if (outgoingTargets.Length > 0)
        {
            CheckTargets();
        }

        // A Startup activation goes through the same enable, cooldown and counter rules as any
        // other.
        if (TriggerIsOfType(TriggerType.Startup))
        {
            DoActivateTriggerWithDelay(delay);
        }
    }

	public void Update()
	{
	    OnInputPress();
        OnContinousLoop();
	}

    void OnContinousLoop()
    {
        // Runs every frame, so only the cooldown spaces out repeated firing; with a cooldown of 0,
        // each frame schedules another Invoke.
        if (TriggerIsOfType(TriggerType.ContinousLoop))
        {
            if (onlyTriggerWhenPlayerIsInside)
            {
                if (tagIsNear)
                {
                    DoActivateTriggerWithDelay(delay);
                }
            }
            else
            {
                DoActivateTriggerWithDelay(delay);
            }
        }
    }

    //Wait for button to be pressed
    void OnInputPress()
    {
        if (TriggerIsOfType(TriggerType.InputPress))
        {
            if (onlyTriggerWhenPlayerIsInside)
            {
                if (tagIsNear)
                {
                    LoopButtons();
                }
            }
            else
            {
                LoopButtons();
            }
        }
    }

    /// <summary>
    /// Linear search of incomingTypes; an empty list matches nothing.
    /// </summary>
    bool TriggerIsOfType(TriggerType type)
    {
        if (incomingTypes.Length > 0)
        {
            foreach (TriggerType t in incomingTypes)
            {
                if (type.Equals(t))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true for any tag when the list is empty; otherwise it needs an exact, case-sensitive
    /// match.
    /// </summary>
    bool TagIsOfType(string type)
    {
        if (tagsToBeTriggeredBy.Length > 0)
        {
            foreach (string t in tagsToBeTriggeredBy)
            {
                if (type.Equals(t))
                {
                    return true;
                }
            }
        }
        else
        {
            return true;
        }

        return false;
    }

    void LoopButtons()
    {
        if (InputButton.ButtonDown(buttonsToTrigger))
        {
            DoActivateTriggerWithDelay(delay);
        }
    }

    public void DoActivateTrigger()
    {
        DoActivateTriggerWithDelay(delay);
    }

    /// <summary>
    /// The parameter hides the delay field, so the caller chooses the wait; DoActivateTrigger
    /// passes the field.
    /// </summary>
    public void DoActivateTriggerWithDelay(float delay)
    {
        if (canBeTriggered && CanExecuteTrigger())
        {
            // The time is recorded when an activation is scheduled. A delay longer than
            // cooldownTime can therefore leave several activations pending at once.
            bool cooledDown = CheckCoolDown();
            if (cooledDown)
            {
                lastExecutionTime = Time.time;
                // Invoke finds the private method by name, so renaming ActivateTriggerAndCount
                // stops activation from running.
                Invoke("ActivateTriggerAndCount", delay);
            }
        }
    }

    bool CheckCoolDown()
    {
        // Example: with cooldownTime 2 and the last activation at 10, the next can be scheduled
        // from time 12 on.
        return lastExecutionTime + cooldownTime <= Time.time;
    }

    private void ActivateTriggerAndCount()
    {
        // In counter mode triggerCount is left unchanged, so firing depends only on comparing it
        // with maxTriggerCount; with the defaults 1 and 0, every activation fires.
        if(TriggerIsOfType(TriggerType.Counter))
        {
            if(triggerCount >= maxTriggerCount)
            {
                ActivateTriggers();
            }
        }
        else
        {
            // Holding at -1 stops the count from falling further once it has passed zero;
            // repeatTrigger fires regardless of the count.
            if (triggerCount > -1)
            {
                triggerCount--;
            }
            if (triggerCount == 0 || repeatTrigger)
            {
                ActivateTriggers();
            }
        }
    }

    /// <summary>
    /// Subclasses can veto activation here before the cooldown is checked or recorded, so a veto
    /// does not use up the cooldown.
    /// </summary>
    protected virtual bool CanExecuteTrigger()
    {
        return true;
    }

    protected virtual void ActivateTriggers()
    {
        if (outgoingTargets.Length > 0)
        {
            foreach (UnityEngine.Object target in outgoingTargets)
            {
                if (target != null)
                {
                    ActivateTrigger(target);
                }
                else
                {
                    Debug.LogWarning(this.name + " tried to trigger a null object. Was probably destroyed.");
                }
            }
        }
        else
        {
            ActivateTrigger();
        }
    }

    /// <summary>
    /// Called once per activation when there are no outgoing targets; it does nothing here.
    /// </summary>
    protected virtual void ActivateTrigger()
    {

    }

    /// <summary>
    /// Only GameObject targets are acted on. SendMessage reaches every component with a
    /// DoActivateTrigger method, such as another Trigger, which then applies its own delay,
    /// cooldown and counter; by default it logs an error if no component has that method.
    /// </summary>
    protected virtual void ActivateTrigger(UnityEngine.Object target)
    {
        GameObject go = target as GameObject;

        if (go)
        {
            go.SendMessage("DoActivateTrigger");
        }
    }

    //Enter Collider
    public void OnTriggerEnter(Collider other)
    {
        // The tag is checked before tagIsNear is set, so colliders without a matching tag neither
        // set it nor fire.
        if (TagIsOfType(other.tag))
        {
            tagIsNear = true;
            if (TriggerIsOfType(TriggerType.OnTriggerEnter))
            {
                DoActivateTriggerWithDelay(delay);
            }
        }
    }

    //Exit Collider
    public void OnTriggerExit(Collider other)
    {
        if (TagIsOfType(other.tag))
        {
            tagIsNear = false;
            if (TriggerIsOfType(TriggerType.OnTriggerExit))
            {
                DoActivateTriggerWithDelay(delay);
            }
        }
    }

    //Stay Collider
    public void OnTriggerStay(Collider other)
    {
        if (TagIsOfType(other.tag))
        {
            tagIsNear = true;
            if (TriggerIsOfType(TriggerType.OnTriggerStay))
            {
                DoActivateTriggerWithDelay(delay);
            }
        }
    }

    /// <summary>
    /// Unity calls this when the component or its GameObject is disabled, and also before it is
    /// destroyed.
    /// </summary>
    public void OnDisable()
    {
        if (TriggerIsOfType(TriggerType.OnDisable))
        {
            DoActivateTriggerWithDelay(delay);
        }
    }
    
    /// <summary>
    /// The damage amount is ignored; each damage message fires for its own type or for the general
    /// ApplyDamage type.
    /// </summary>
    public void ApplyExplosionDamage(float damage)
    {
        if (TriggerIsOfType(TriggerType.ApplyExplosionDamage) || TriggerIsOfType(TriggerType.ApplyDamage))
        {
            DoActivateTriggerWithDelay(delay);
        }
    }

    public void ApplyFallingDamage(float damage)
    {
        if (TriggerIsOfType(TriggerType.ApplyFallingDamage) || TriggerIsOfType(TriggerType.ApplyDamage))
        {
            DoActivateTriggerWithDelay(delay);
        }
    }

    public void ApplyMeleeDamage(float damage)
    {
        if (TriggerIsOfType(TriggerType.ApplyMeleeDamage) || TriggerIsOfType(TriggerType.ApplyDamage))
        {
            DoActivateTriggerWithDelay(delay);
        }
    }

    public void EnableTrigger(ToggleType type)
    {
        EnableTriggerTo(type);
    }

    /// <summary>
    /// On and Off set canBeTriggered, Toggle inverts it, and any other value leaves it unchanged.
    /// </summary>
    void EnableTriggerTo(ToggleType toggleType)
    {
        switch (toggleType)
        {
            case ToggleType.Off:
                canBeTriggered = false;
                break;
            case ToggleType.On:
                canBeTriggered = true;
                break;
            case ToggleType.Toggle:
                canBeTriggered = !canBeTriggered;
                break;
            default:
                break;
        }
    }						
}
