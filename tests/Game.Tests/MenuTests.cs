/*
 * Drives the menus from the game's start through the UI controller's screen stack. It sends the
 * same button messages that taps send, then checks which screen name `top` reports and what each
 * screen shows. Field reads a member of a screen by reflection, and slots reaches the level slots
 * of the level selection screen. Most tests begin with StartTheGame. Two tests instead add a
 * HouseKeeper object themselves, so they can watch the load screen before the menu is in.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The start and the menus it opens, driven as a player does.
/// </summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// The lookup covers public and non-public instance fields of the runtime type. A wrong name
	/// gives a null FieldInfo, so GetValue throws rather than returning a default.
	/// </summary>
	static T Field<T>(object owner, string name)
	{
		return (T) owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
	}

	/// <summary>
	/// Each read looks the screen up again, so it gives the slots of whichever world level
	/// selection shows at that moment.
	/// </summary>
	UILevelSlot[] slots
	{
		get { return Screen<LevelSelectionScreen>("levelselection").levelHelper.slots; }
	}

	[Fact]
	public void TheStartLoadsTheMenuSceneAndShowsTheFrontMenu()
	{
		StartTheGame();
		// The menu scene is the one GameData names for world 0, level 0.
		Assert.Equal(GameData.GetLevelSceneName(0, 0), Application.loadedLevelName);
		Assert.True(SceneController.isInstanced);
		Assert.Equal("front", top);
	}

	[Fact]
	public void TheLoadScreenShowsItsTextAHintAndRisingProgressUntilTheSceneIsIn()
	{
		// Adding the HouseKeeper on its own brings up the load screen, so its text, hint and zero
		// progress can be checked before any frame runs.
		new GameObject("HouseKeeper").AddComponent<HouseKeeper>();
		LoadScreen load = Screen<LoadScreen>("loadscreen");
		Assert.Equal("loadscreen", top);
		Assert.Equal("Main Menu", load.mainLabel.text);
		Assert.Equal(Strings.Get(StringID.HINT_1), load.hintLabel.text);
		Assert.Equal(0f, load.progressBar.sliderValue);
		EngineHost.Frames(3);
		// After three frames the bar sits between 0.1 and 0.9; it must reach 1 and the load screen
		// must be inactive once the front menu is on top.
		Assert.InRange(load.progressBar.sliderValue, 0.1f, 0.9f);
		RunUntil(delegate { return top == "front"; });
		Assert.Equal(1f, load.progressBar.sliderValue);
		Assert.False(load.gameObject.activeSelf);
	}

	[Fact]
	public void EachFrontButtonOpensItsScreenItsBackButtonReturnsAndGameCenterAsksToLogIn()
	{
		StartTheGame();
		// Each row pairs a front button's message with the screen it must push.
		string[,] buttons = { { "PlayClicked", "worldselection" }, { "MissionsClicked", "missions" }, { "GetCoinsClicked", "coin_shop" }, { "SettingsClicked", "settings" }, { "BackpackClicked", "upgrades" } };
		for (int i = 0; i < buttons.GetLength(0); i++)
		{
			Send("front", buttons[i, 0]);
			Assert.Equal(buttons[i, 1], top);
			// The screen's own back button.
			UIController.instance.transform.Find(top).Find("backbutton(Clone)").GetComponentInChildren<UIButtonMessage>().OnClick();
			// Back must return to front before the next row, so each row starts from the same
			// screen.
			Assert.Equal("front", top);
		}
		// The Game Center button is hidden here, yet its message still reaches the handler, which
		// opens a login popup that shows up in the log.
		Assert.False(Screen<FrontScreen>("front").gameCenterButton.activeSelf);
		Send("front", "GameCenterClicked");
		Assert.Contains("Popup: Game Center:", log);
	}

	[Fact]
	public void OnlyTheTopScreenShowsAndPushingAScreenOnTheStackGoesBackToIt()
	{
		StartTheGame();
		GameObject front = Screen<UIScreen>("front").gameObject;
		// Pushing a screen hides the one below it.
		UIController.instance.PushScreen("worldselection");
		Assert.False(front.activeSelf);
		UIController.instance.PushScreen("levelselection");
		// Pushing worldselection while it is already on the stack returns to it and drops
		// levelselection above it. That is why the following pop lands on front.
		UIController.instance.PushScreen("worldselection");
		Assert.Equal("worldselection", top);
		Assert.False(Screen<UIScreen>("levelselection").gameObject.activeSelf);
		UIController.instance.PopScreen();
		Assert.Equal("front", top);
		Assert.True(front.activeSelf);
		// PopAll empties the stack: nothing is on top and even the front menu is hidden.
		UIController.instance.PopAll();
		Assert.Null(top);
		Assert.False(front.activeSelf);
	}

	[Fact]
	public void BackOnTheFrontMenuAsksAndQuitsOnlyOnOk()
	{
		StartTheGame();
		// Escape on the front menu opens a popup; answer "0" leaves the game running, answer "1"
		// requests a quit, and front stays on top either way.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.True(DeviceUtility.popupOpen);
		DeviceUtility.AnswerPopup("0");
		Assert.False(EngineHost.quitRequested);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		DeviceUtility.AnswerPopup("1");
		Assert.True(EngineHost.quitRequested);
		Assert.Equal("front", top);
	}

	[Fact]
	public void AWorldOpensItsLevelsTheUnlockScreenOrTheGiftPrompt()
	{
		StartTheGame();
		Send("front", "PlayClicked");
		// The third world helper is world 2, which starts locked with a price of 100 coins on its
		// label.
		UIWorldHelper china = UIController.instance.transform.Find("worldselection").GetComponentsInChildren<UIWorldHelper>()[2];
		Assert.True(china.uiCoinLabel.label.gameObject.activeInHierarchy);
		Assert.Equal("100", china.uiCoinLabel.label.text);

		// Clicking a locked world opens the unlock screen; OK unlocks it, hides the price and
		// shows 0% completion.
		Send("worldselection", "WorldClicked", china.gameObject);
		Assert.Equal("unlockworld", top);
		Send("unlockworld", "OkClicked");
		Assert.Equal("worldselection", top);
		Assert.False(china.uiCoinLabel.label.gameObject.activeInHierarchy);
		Assert.Equal("0%", china.worldCompletionLabel.text);
		// The unlock must still read back after PlayerData.Clear, so it outlives the cleared data.
		PlayerData.Clear();
		Assert.True(PlayerData.instance.levelStatus.IsWorldUnlocked(2));

		// Here the world is passed as its index rather than its helper object; once unlocked, it
		// opens its levels and becomes the current world.
		Send("worldselection", "WorldClicked", 2);
		Assert.Equal("levelselection", top);
		Assert.Equal(2, PlayerData.instance.currentWorldIndex);
		Send("levelselection", "BackClicked");
		// A gift world opens the gift prompt instead of its levels.
		Send("worldselection", "WorldClicked", GameData.GetGiftWorlds()[0]);
		Assert.Equal("giftlevelunlock", top);
	}

	[Fact]
	public void TheSlotsShowEachLevelsStatusAndAnUnlockedOneStartsTheGame()
	{
		StartTheGame();
		// A gold level 0 and an unlocked level 1 put four slot looks side by side: gold, new,
		// buyable next level and locked.
		PlayerData.instance.levelStatus[0, 0] = LevelStatus.CompletedGold;
		PlayerData.instance.levelStatus[0, 1] = LevelStatus.Unlocked;
		Send("front", "PlayClicked");
		Send("worldselection", "WorldClicked", 0);
		Assert.Equal(10, slots.Length);
		Assert.Equal("button_level_gold", slots[0].medalSprite.spriteName);
		Assert.Equal("button_level_new", slots[1].medalSprite.spriteName);
		Assert.True(slots[1].newLevelSprite.enabled);
		Assert.Equal("button_level_unlocked", slots[2].medalSprite.spriteName);
		// Slot 2 is drawn as unlocked but its click buys it; slot 3 is locked and hides its
		// number.
		Assert.Equal("BuyLevelClicked", slots[2].GetComponent<UIButtonMessage>().functionName);
		Assert.Equal("button_level_locked", slots[3].medalSprite.spriteName);
		Assert.False(slots[3].levelNumber.enabled);

		// The buy path opens levelunlock; after backing out, the new slot starts level 1 and play
		// begins.
		slots[2].GetComponent<UIButtonMessage>().OnClick();
		Assert.Equal("levelunlock", top);
		Send("levelunlock", "BackClicked");
		slots[1].GetComponent<UIButtonMessage>().OnClick();
		RunUntil(delegate { return GameController.instance.isPlaying; });
		Assert.Equal(1, PlayerData.instance.currentLevelIndex);
	}

	[Fact]
	public void ABonusWorldsLockedSlotShowsTheRankItNeedsAndCannotBeBought()
	{
		StartTheGame();
		Send("front", "PlayClicked");
		// The first level of the first bonus world shows the rank it needs, and its button is not
		// wired to buy it.
		Send("worldselection", "WorldClicked", GameData.GetBonusWorlds()[0]);
		Assert.True(slots[0].rankLabel.enabled);
		Assert.NotEqual("BuyLevelClicked", slots[0].GetComponent<UIButtonMessage>().functionName);
	}

	[Fact]
	public void TheGiftPromptLeadsToTheUpgradesAndHidesItsButtonOnceTheUpgradeIsBought()
	{
		StartTheGame();
		Send("front", "PlayClicked");
		// World 7 opens the gift prompt while the gift spawner upgrade has not been bought.
		Send("worldselection", "WorldClicked", 7);
		Send("giftlevelunlock", "ToUpgrades");
		Assert.Equal("upgrades", top);
		// Hardware back from upgrades returns straight to world selection rather than to the
		// prompt.
		UIController.instance.HandleHardwareBackButtonPressed();
		Assert.Equal("worldselection", top);

		// With spawner level 1 the prompt still opens, but the button label that leads to upgrades
		// is hidden.
		PlayerData.instance.stats[Stat.GiftSpawnerLevel] = 1;
		Send("worldselection", "WorldClicked", 7);
		GiftLevelUnlockScreen prompt = Screen<GiftLevelUnlockScreen>("giftlevelunlock");
		Assert.True(prompt.gameObject.activeSelf);
		Assert.False(Field<UILabel>(prompt, "buttonlabel").gameObject.activeInHierarchy);
	}

	[Fact]
	public void EachBackpackTabReplacesTheOpenTab()
	{
		StartTheGame();
		Send("front", "BackpackClicked");
		EngineHost.Frame();
		// Each row pairs a tab message with the screen it must leave on top. The message goes to
		// the Backpack of whichever tab is showing. A single pop after all four returns to front,
		// which shows that each tab replaced the one before instead of stacking.
		string[,] tabs = { { "Frisbees", "frisbeecollections" }, { "Statistics", "statistics" }, { "Trophies", "trophies" }, { "Boosts", "upgrades" } };
		for (int i = 0; i < tabs.GetLength(0); i++)
		{
			UIController.instance.transform.Find(top).GetComponentInChildren<Backpack>().gameObject.SendMessage(tabs[i, 0], SendMessageOptions.RequireReceiver);
			EngineHost.Frame();
			Assert.Equal(tabs[i, 1], top);
		}
		UIController.instance.PopScreen();
		Assert.Equal("front", top);
	}

	[Fact]
	public void SettingsAreSavedShownAndTiedAndThePrivacyLinkOpensOnOk()
	{
		StartTheGame();
		Send("front", "SettingsClicked");
		Settings settings = Screen<Settings>("settings");
		// Sound and music options are tied. Sound off also clears optionMusic, zeroes the listener
		// volume and mutes the music source, while music on turns sound back on. A checked box has
		// its collider disabled so it cannot be clicked again.
		Send("settings", "SoundOffClicked", true);
		Assert.False(GameController.optionMusic);
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(MusicController.instance.GetComponent<AudioSource>().mute);
		Send("settings", "MusicOnClicked", true);
		Assert.True(GameController.optionSound);
		Send("settings", "TiltClicked", true);
		Assert.True(settings.tiltCheckbox.isChecked);
		Assert.False(settings.tapCheckbox.isChecked);
		Assert.True(settings.musicOnCheckbox.isChecked);
		Assert.False(settings.musicOnCheckbox.collider.enabled);

		// Answer "0" to the privacy popup opens nothing; answer "1" opens the policy address.
		Send("settings", "PrivacyPolicyButtonClicked");
		DeviceUtility.AnswerPopup("0");
		Assert.Null(EngineHost.lastOpenedURL);
		Send("settings", "PrivacyPolicyButtonClicked");
		DeviceUtility.AnswerPopup("1");
		Assert.Equal("http://www.seltalio.example/privacy/", EngineHost.lastOpenedURL);

		// A new start reads them back.
		EngineHost.Reset();
		ForgetOptions();
		// The tilt scheme and both sound options come back from what the settings stored before
		// the reset.
		Assert.Equal(GameController.ControlScheme.Tilt, GameController.optionControlScheme);
		Assert.True(GameController.optionMusic && GameController.optionSound);
	}

	[Fact]
	public void TheStarCounterShownAtOnceAfterAHideSitsInItsPlace()
	{
		StartTheGame();
		StarCounter counter = StarCounter.instance;
		// The counter is shown, then hidden and left to finish for twenty frames until it is
		// inactive.
		counter.Show(StarCounter.Mode.StarCoins, true, false);
		EngineHost.Frames(20);
		counter.Hide(false);
		EngineHost.Frames(20);
		Assert.False(counter.gameObject.activeSelf);
		// With its last argument true, Show makes the counter active at once and puts its parent
		// at the local origin.
		counter.Show(StarCounter.Mode.StarCoins, true, true);
		Assert.True(counter.gameObject.activeSelf);
		Assert.Equal(Vector3.zero, counter.parentObject.localPosition);
	}

	[Fact]
	public void TheWorldsAndUpgradesScrollAgainOnceScrollingIsAllowed()
	{
		StartTheGame();
		Send("front", "PlayClicked");
		WorldSelectionScreen worlds = Screen<WorldSelectionScreen>("worldselection");
		UIDraggablePanel drag = worlds.mainPanel.GetComponent<UIDraggablePanel>();
		// Clearing canScroll disables the panel's UIDraggablePanel by the next frame, and setting
		// it again re-enables it.
		worlds.canScroll = false;
		EngineHost.Frame();
		Assert.False(drag.enabled);
		worlds.canScroll = true;
		EngineHost.Frame();
		Assert.True(drag.enabled);

		Send("worldselection", "BackClicked");
		Send("front", "BackpackClicked");
		BackpackUpgrades upgrades = Screen<BackpackUpgrades>("upgrades");
		drag = upgrades.mainPanel.GetComponent<UIDraggablePanel>();
		// The upgrades screen is checked the same way, here only for scrolling coming back.
		upgrades.canScroll = false;
		EngineHost.Frame();
		upgrades.canScroll = true;
		EngineHost.Frame();
		Assert.True(drag.enabled);
	}

	[Fact]
	public void EachLoadShowsOnlyTheModelOfItsWorld()
	{
		StartTheGame();
		// World 1, level 0 is unlocked so that its first slot starts play.
		PlayerData.instance.levelStatus[1, 0] = LevelStatus.Unlocked;
		Send("front", "PlayClicked");
		Send("worldselection", "WorldClicked", 1);
		slots[0].GetComponent<UIButtonMessage>().OnClick();
		RunUntil(delegate { return GameController.instance.isPlaying; });
		List<string> models = new List<string>();
		// Only cloned children of the 3D UI camera count; after the load exactly one must remain,
		// the menu model of world 1.
		foreach (Transform child in UIController.instance.cameraUI3D.transform)
		{
			if (child.name.EndsWith("(Clone)"))
			{
				models.Add(child.name);
			}
		}
		Assert.Equal(new[] { GameData.GetWorldMenuModelName(1) + "(Clone)" }, models);
	}

	[Fact]
	public void BackIsIgnoredWhileLoadingOrPlayingAndLosingFocusPauses()
	{
		new GameObject("HouseKeeper").AddComponent<HouseKeeper>();
		// Hardware back is ignored while loading: the load screen stays on top.
		UIController.instance.HandleHardwareBackButtonPressed();
		Assert.Equal("loadscreen", top);
		RunUntil(delegate { return top == "front"; });
		Send("front", "PlayClicked");
		Send("worldselection", "WorldClicked", 0);
		slots[0].GetComponent<UIButtonMessage>().OnClick();
		RunUntil(delegate { return GameController.instance.isPlaying; });
		Assert.Equal("tutorial", top);
		// Back during the tutorial of the first level is ignored as well.
		UIController.instance.HandleHardwareBackButtonPressed();
		Assert.Equal("tutorial", top);

		// Losing focus while playing pushes the pause screen, where back is also ignored.
		EngineHost.SetFocus(false);
		Assert.Equal("pause", top);
		UIController.instance.HandleHardwareBackButtonPressed();
		Assert.Equal("pause", top);
	}
}
