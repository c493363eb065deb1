/*
 * Slider base that steps one GameOptions value. The subclass reads and writes the value, and each
 * left or right event moves it by TickCount, clamped to MinValue..MaxValue.
 */
using UnityEngine;

public abstract class AbstractGameOptionsSlider : AbstractSlider {
	private GameOptions gameOptions;
	
	private float tickCount = 0.25f ;
	private float minValue = 0;
	private float maxValue= 5;
	
	public abstract void SetOptionsValue (GameOptions options, float value);
	public abstract float GetOptionsValue (GameOptions options);
		
	public AbstractGameOptionsSlider (int id, GameOptions gameOptions, string name) : base (id, name)   {
		this.GameOptions= gameOptions;
	}
	
	public GameOptions GameOptions {
		get {
			return gameOptions;
		}
		set {
			gameOptions = value;
		}
	}
	
	public float TickCount {
		get {
			return tickCount;
		}
		set {
			tickCount = value;
		}
	}
	
	public float MinValue {
		get {
			return minValue;
		}
		set {
			minValue = value;
		}
	}
	
	public float MaxValue {
		get {
			return maxValue;
		}
		set {
			maxValue = value;
		}
	}
	
	public override void SliderToLeftEventFired ()   {
		float previous = GetOptionsValue (gameOptions);
		// With the defaults, 0.1 minus 0.25 gives -0.15, which is clamped up to 0.
		float val = previous - TickCount;
		if (val < MinValue) {
			val = MinValue;
		}
		SetOptionsValue (gameOptions, val);
	}
	
	public override void SliderToRightEventFired ()   {
		float previous = GetOptionsValue (gameOptions);
		// With the defaults, 4.9 plus 0.25 gives 5.15, which is clamped down to 5.
		float val = previous + TickCount;
		if (val > MaxValue) {
			val = MaxValue;
		}
		SetOptionsValue (gameOptions, val);
		
	}
}
