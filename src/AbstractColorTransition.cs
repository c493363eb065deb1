using UnityEngine;
using System.Collections;

public abstract class AbstractColorTransition : MonoBehaviour, ITransition
{
	public float Factor
	{
		get
		{
			return factor;
		}
		set
		{
			factor = value;
		}
	}
	
	public float Time
	{
		get
		{
			return time;
		}
		set
		{
			time = value;
		}
	}
	
	
	private float factor = 1;
	
	private bool transition = false;
	private      float            time;
	
	protected abstract Color ColorFrom();
	protected abstract void ColorTo(Color colorFrom);
	
	
	/// <summary>
	/// Moves r, g and b on separate coroutines. The returned enumerator waits Time seconds and does
	/// not wait for the channels, which keep running on their own.
	/// </summary>
	public IEnumerator StartTransition(Color to)
	{
		Color from = ColorFrom();
		transition = true;
		StartCoroutine(transitionColor(from.r,to.r,ColorType.colorR));
		StartCoroutine(transitionColor(from.g,to.g,ColorType.colorG));
		StartCoroutine(transitionColor(from.b,to.b,ColorType.colorB));
		
		yield return new WaitForSeconds(Time);
	}
	
	public void StopTransition()
	{
		transition = false;
	}
	
	private IEnumerator transitionColor(float from, float to, ColorType type)
		{
			//If the from is greater than the to, it's going to have to decrease, and vice versa.
			
			//What is the incremental amount that we need to increase(or decrease) it by?
			if(from > to)
			{
				// The step is sized so that about time/factor ticks cover the whole distance. The
				// final step stops at the target.
				float increment = TickTime(from,to,factor,time);
				
				// StopTransition clears the flag, and every channel loop exits at its next tick.
				while(transition && from > to) 
				{
					from = Mathf.Max(from - increment, to);
					transitionColorType(from,type);
					
					yield return new WaitForSeconds(factor);
				}
			}
			else if(from < to) 
			{
				float increment = TickTime(from,to,factor,time);
				
				while(transition && from < to)
				{
					from = Mathf.Min(from + increment, to);
					transitionColorType(from,type);
					
					yield return new WaitForSeconds(factor);
				}
			}
		}
	
	/// <summary>
	/// For example, going from 0.2 to 0.8 over time 2 with factor 0.5 gives 4 ticks of 0.15 each.
	/// </summary>
	private float TickTime(float from, float to, float factor, float time)
	{
		float dif = to - from;
		float totalTicks = time / factor;
		float increment = Mathf.Abs(dif/totalTicks);
		return increment;
	}
	
	private void transitionColorType(float from,ColorType type)
	{
		// Re-reads the current colour and changes only one channel, so the three channel
		// coroutines do not overwrite each other's progress.
		Color colorToChange = ColorFrom();
		switch(type)
		{
			case ColorType.colorR:
				colorToChange.r = from;
				break;
			case ColorType.colorG:
				colorToChange.g = from;
				break;
			case ColorType.colorB:
				colorToChange.b = from;
				break;
		}
		
		ColorTo(colorToChange);
	}
}
