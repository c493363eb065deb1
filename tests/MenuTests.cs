using UnityEngine;
using Xunit;

public class MenuTests : Game
{
	[Fact]
	public void StartMenuShowsItsButtonsAndUseOnOptionsOpensTheOptions()
	{
		Load("StartMenu");
		Assert.Equal(new[] { "New Game", "Options", "Credits", "Exit Game" }, Texts().ToArray());

		Point(300, 600);
		Press("Use");

		Assert.True(Hud<OptionsGUI>().EnableGUI);
		Assert.False(Hud<MainMenuGUI>().EnableGUI);
		Engine.Step();
		Assert.Contains("Back", Texts());
		Assert.Contains("Invert X Axis [ ]", Texts());
		NoExceptions();
	}
}
