using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void TheStartLoadsTheMenuSceneAndShowsTheFrontMenu()
	{
		StartTheGame();
		Assert.Equal(GameData.GetLevelSceneName(0, 0), Application.loadedLevelName);
		Assert.True(SceneController.isInstanced);
		Assert.Equal("front", top);
	}
}
