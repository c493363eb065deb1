using UnityEngine;
using System.Collections;

/// <summary>
/// Steps a float from its current value toward a destination in fixed increments, one step every
/// Factor seconds, until reaching it or StopTransition is called.
/// </summary>
public abstract class AbstractFloatTransition : MonoBehaviour, ITransition
{
	private bool transition;

	private float time;

	protected abstract float FloatFrom();

	protected abstract void FloatTo(float floatFrom);

	private float factor = 1f;

	public float Factor
	{
		get
		{
			return this.factor;
		}
		set
		{
			this.factor = value;
		}
	}

	public float Time
	{
		get
		{
			return this.time;
		}
		set
		{
			this.time = value;
		}
	}

	public IEnumerator StartTransition(float destination)
	{
		this.transition = true;
		// Completes only when the stepping coroutine finishes, so callers can yield on it.
		yield return StartCoroutine(this.transitionFloat(destination, this.Time));
	}

	public void StopTransition()
	{
			this.transition = false;
	}

	private IEnumerator transitionFloat(float to, float time)
	{
			float from = this.FloatFrom();
			// Step size is the distance divided by the number of ticks (Time / Factor); e.g. 0 to
			// 1 over Time 2 with Factor 0.5 gives 4 ticks of 0.25.
			float tickTime = this.TickTime(from, to, this.factor, time);


			// Equal values start no loop; the last step stops at the destination.
			if (from > to)
			{

					while (this.transition && from > to)
					{
							from = Mathf.Max(from - tickTime, to);
							this.FloatTo(from);
							// Factor is both the tick interval and the divisor of Time, so the
							// whole run takes about Time seconds.
							yield return new WaitForSeconds(this.factor);
							
					 }
			}

			else if (from < to)
			{

					while (this.transition && from < to)
					{
							from = Mathf.Min(from + tickTime, to);
							this.FloatTo(from);
							yield return new WaitForSeconds(this.factor);
					}
			}
	}
	
	private float TickTime(float from, float to, float factor, float time)
	{
                float distance = to - from;
                float totalTicks = time / factor;
                float tickTime = Mathf.Abs(distance / totalTicks);

                return tickTime;
	}
}
