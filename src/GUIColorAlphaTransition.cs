/*
 * Steps the FullScreenAlpha of an assigned full-screen background GUI through the float
 * transition.
 */
using UnityEngine;

public class GUIColorAlphaTransition : AbstractFloatTransition
{
	private FullScreenBackgroundGUI fullScreen;

	public FullScreenBackgroundGUI FullScreen
	{
		get
		{
			return this.fullScreen;
		}
		set
		{
			this.fullScreen = value;
		}
	}

	/// <summary>
	/// While FullScreen is unset, this reads 0 and FloatTo does nothing, so a transition runs with
	/// no visible effect.
	/// </summary>
	protected override float FloatFrom()
	{
		if (this.fullScreen)
		{
			return this.fullScreen.FullScreenAlpha;
		}

		return 0f;
	}
	
	protected override void FloatTo(float floatFrom)
	{
		if (this.fullScreen)
		{
			this.fullScreen.FullScreenAlpha = floatFrom;
		}
	}
}
