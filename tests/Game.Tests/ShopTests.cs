/*
 * Drives the coin shop, the in-app store, the ad callbacks and the backpack screens through the
 * running UI. Each test starts the game, sends messages to named screens and checks which screen
 * is on top. It then often calls Reloaded, so the profile read back from disk proves what was
 * saved. Small helpers find components under a screen, read a named label, switch backpack tabs,
 * raise the ad provider's static events by reflection and reach a disc's private overlay cell.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The coin shop, the purchases with coins and the backpack.
/// </summary>
public class ShopTests : GameTest
{
	static void Raise(string adEvent, params object[] args)
	{
		// The event is read as a static delegate field of AdColony2 by its name and invoked with
		// late-bound arguments, so the arguments must match its parameter types and count.
		Static<Delegate>(typeof(AdColony2), adEvent).DynamicInvoke(args);
	}

	T[] All<T>(string screen) where T : Component
	{
		return UIController.instance.transform.Find(screen).GetComponentsInChildren<T>();
	}

	static string Text(Component item, string label)
	{
		// First throws when no label has that name, so a renamed label fails the test here.
		return item.GetComponentsInChildren<UILabel>().First(l => l.name == label).text;
	}

	/// <summary>A tab of the backpack footer, from the screen it is on.</summary>
	void Tab(string screen, string tab)
	{
		// RequireReceiver makes Unity report an error when no component on the backpack handles
		// the tab's message.
		All<Backpack>(screen)[0].gameObject.SendMessage(tab, SendMessageOptions.RequireReceiver);
		EngineHost.Frame();
	}

	static PlayerData Reloaded()
	{
		// Dropping the instance makes the next access read the saved file, as ProfileTests shows,
		// so only saved changes survive.
		PlayerData.Clear();
		return PlayerData.instance;
	}

	void OpenCoinShop(params string[] products)
	{
		foreach (string product in products)
		{
			// Products must be registered before the game starts, so the shop finds their prices
			// when it asks the store.
			AppStore.AddProduct(product, "$0.99");
		}
		StartTheGame();
		Send("front", "GetCoinsClicked");
		Assert.Equal("coin_shop", top);
	}

	[Fact]
	public void TheCoinShopShowsPricesAndAnUnpaidPurchaseCreditsNothing()
	{
		OpenCoinShop("coins_small", "coins_medium", "coins_large");
		UICoinChoiceHelper small = All<UICoinChoiceHelper>("coin_shop").First(t => t.inAppKey == "coins_small");
		Assert.Equal("$0.99", small.priceLabel.text);
		Assert.True(small.buyButton.active);

		Send("coin_shop", "InAppClicked", "coins_small");
		Assert.True(UIController.instance.transform.Find(UIController.INAPP_IN_PROGRESS).gameObject.active);
		// With no purchase completed, 100 frames pass with the payment pending; nothing is
		// credited, and no purchase is counted.
		EngineHost.Frames(100);
		Assert.Contains("coins_small waiting for payment", log);
		Assert.Equal(0, PlayerData.instance.stats[Stat.StarCoinBalance]);
		Assert.Equal(0, PlayerData.instance.stats[Stat.InAppPurchases]);
	}

	[Fact]
	public void APaidPurchaseIsCreditedOnceAndSaved()
	{
		OpenCoinShop("coins_small", "coins_medium", "coins_large");
		Send("coin_shop", "InAppClicked", "coins_medium");
		AppStore.CompletePurchaseForTest("coins_medium");
		// The same purchase is completed twice, yet the balance gets 3000 once and the purchase
		// count is 1, and ads are switched off.
		AppStore.CompletePurchaseForTest("coins_medium");
		EngineHost.Frame();

		Assert.False(UIController.instance.transform.Find(UIController.INAPP_IN_PROGRESS).gameObject.active);
		PlayerData data = Reloaded();
		Assert.Equal(3000, data.stats[Stat.StarCoinBalance]);
		Assert.Equal(1, data.stats[Stat.InAppPurchases]);
		Assert.False(data.shouldShowAds);
	}

	[Fact]
	public void PacksTheStoreDoesNotKnowAreOutOfStockAndAFailedRequestIsAskedAgain()
	{
		OpenCoinShop();
		// With no products known to the store, every in-app choice shows the no-contact text
		// instead of a price.
		Assert.All(All<UICoinChoiceHelper>("coin_shop").Where(t => t.coinType == UICoinChoiceHelper.CoinType.inapp),
		           t => Assert.Equal(Strings.Get(StringID.INAPP_NO_CONTACT), t.OutOfStockLabel.text));
		Send("coin_shop", "BackClicked");

		AppStore.AddProduct("coins_large", "$5");
		// Reopening the shop asks the store again, so the later product shows its price while
		// those it still lacks read out of stock and lose their buy button.
		Send("front", "GetCoinsClicked");
		UICoinChoiceHelper[] packs = All<UICoinChoiceHelper>("coin_shop");
		Assert.Equal("$5", packs.First(t => t.inAppKey == "coins_large").priceLabel.text);
		UICoinChoiceHelper small = packs.First(t => t.inAppKey == "coins_small");
		Assert.Equal(Strings.Get(StringID.INAPP_OUT_OF_STOCK), small.OutOfStockLabel.text);
		Assert.False(small.buyButton.active);

		Send("coin_shop", "InAppClicked", "coins_small");
		// Clicking an out-of-stock pack opens no progress screen and counts no purchase.
		Assert.False(UIController.instance.transform.Find(UIController.INAPP_IN_PROGRESS).gameObject.active);
		Assert.Equal(0, PlayerData.instance.stats[Stat.InAppPurchases]);
	}

	/// <summary>An earn offer that the shop does not show.</summary>
	static readonly EarnCurrencyData.EarnCurrencyProfile hiddenOffer = new EarnCurrencyData.EarnCurrencyProfile("hidden", StringID.EARN_VIDEO_TITLE, StringID.EARN_VIDEO_DESCRIPTION, StringID.EARN_VIDEO_PRICE, 50, "earn_video");

	UICoinChoiceHelper[] ShownChoices()
	{
		// Only active choices count, since the shop keeps hidden offers in place but inactive.
		return All<UICoinChoiceHelper>("coin_shop").Where(t => t.gameObject.activeInHierarchy).ToArray();
	}

	[Fact]
	public void AFirstOfferThatDoesNotShowLeavesNoGapAndThePanelNeedNotDrag()
	{
		StartTheGame();
		// A hidden first offer before one shown offer must leave the three in-app packs plus one
		// earn choice. The fresh panel checks that the shop copes when the content fits without
		// dragging.
		EarnCurrencyData.profiles = new[] { hiddenOffer, EarnCurrencyData.profiles[0] };
		Screen<CoinShopScreen>("coin_shop").mainPanel = new GameObject("panel").AddComponent<UIPanel>();
		Send("front", "GetCoinsClicked");
		Assert.Equal(4, ShownChoices().Length);
		Send("coin_shop", "EarnCoinClicked", 1);
		Assert.Equal(4, ShownChoices().Length);
		Assert.Null(EngineHost.lastException);
	}

	[Fact]
	public void OffersThatStopShowingLeaveTheShopWithTheirChoices()
	{
		StartTheGame();
		EarnCurrencyData.profiles = new[] { EarnCurrencyData.profiles[0], EarnCurrencyData.profiles[0] };
		Send("front", "GetCoinsClicked");
		Assert.Equal(5, ShownChoices().Length);
		Send("coin_shop", "BackClicked");
		// After five choices with two shown offers, both offers turn hidden. Opening the shop
		// twice more must drop their choices, leaving the three in-app packs.
		EarnCurrencyData.profiles = new[] { hiddenOffer, hiddenOffer };
		Send("front", "GetCoinsClicked");
		Send("coin_shop", "BackClicked");
		Send("front", "GetCoinsClicked");
		Assert.Equal(3, ShownChoices().Length);
		Assert.All(ShownChoices(), t => Assert.Equal(UICoinChoiceHelper.CoinType.inapp, t.coinType));
		Assert.Null(EngineHost.lastException);
	}

	[Fact]
	public void TheModelsKeepTheirDepthFromTheCameraWhereverItStands()
	{
		StartTheGame();
		// The UI camera is orthographic, as NGUI's is; the 3D camera stands back from the origin.
		UIController.instance.cameraUIMain.orthographic = true;
		Camera camera = UIController.instance.cameraUI3D;
		camera.transform.position = new Vector3(0f, 0f, -5f);
		Send("front", "GetCoinsClicked");
		EngineHost.Frames(2);
		Transform[] models = camera.transform.Find("Parent3D").Cast<Transform>().ToArray();
		Assert.Equal(4, models.Length);
		// WorldToScreenPoint's z is the distance in world units in front of the camera, so each of
		// the four models must sit one unit ahead of it even with the camera moved back to z = -5.
		Assert.All(models, m => Assert.Equal(1f, camera.WorldToScreenPoint(m.position).z, 3));
	}

	[Fact]
	public void TheSponsoredVideoSaysNoneIsAvailableAndLeavesTheSoundAsItWas()
	{
		OpenCoinShop();
		GameController.optionSound = true;
		Send("coin_shop", "EarnCoinClicked", 0);
		// With no sponsored video, a popup is logged, the sound option stays on and no coins
		// arrive.
		Assert.Contains("Popup: " + Strings.Get(StringID.NO_SPONSORED_VIDEOS_POPUP_TITLE), log);
		Assert.True(GameController.optionSound);
		Assert.Equal(0, PlayerData.instance.stats[Stat.StarCoinBalance]);
	}

	[Fact]
	public void AnAdMutesTheSoundUntilItEndsAndItsRewardIsSaved()
	{
		StartTheGame();
		GameController.optionSound = true;
		Raise("onAdStarted", "zone");
		Assert.False(GameController.optionSound);
		// Only the successful reward of 50 is credited; the failed one adds nothing. The sound
		// muted by the ad start comes back when the attempt finishes.
		Raise("onV4VCReward", true, "coins", 50, "zone");
		Raise("onV4VCReward", false, "coins", 0, "zone");
		Raise("onAdAttemptFinished", true, "zone");
		Assert.True(GameController.optionSound);
		Assert.Equal(50, Reloaded().stats[Stat.StarCoinBalance]);
	}

	[Fact]
	public void TheBuyCoinsOfferOpensTheCoinShopOnlyOnOk()
	{
		StartTheGame();
		InAppManager.instance.SetupNativePopup(20);
		// Answer "0" leaves the front screen on top; only answer "1" opens the coin shop. The
		// popup's text includes the amount of 20 coins.
		DeviceUtility.AnswerPopup("0");
		Assert.Equal("front", top);
		InAppManager.instance.SetupNativePopup(20);
		Assert.Contains("20 " + Strings.Get(StringID.COINS), log);
		DeviceUtility.AnswerPopup("1");
		Assert.Equal("coin_shop", top);
	}

	[Fact]
	public void AWorldIsUnlockedWithCoinsAndSaved()
	{
		StartTheGame();
		Send("front", "PlayClicked");
		Send("worldselection", "WorldClicked", 1);
		Assert.Equal("unlockworld", top);
		Send("unlockworld", "OkClicked");
		Assert.Equal("worldselection", top);
		Send("worldselection", "WorldClicked", 1);
		Assert.Equal("levelselection", top);

		PlayerData data = Reloaded();
		Assert.True(data.levelStatus.IsWorldUnlocked(1));
		// The fresh profile has no coins, so unlocking world 1 is expected to leave the balance at
		// minus its cost.
		Assert.Equal(-GameData.GetWorldUnlockCost(1), data.stats[Stat.StarCoinBalance]);
	}

	void OpenLevels()
	{
		StartTheGame();
		Send("front", "PlayClicked");
		Send("worldselection", "WorldClicked", 0);
	}

	GameObject Slot(int level)
	{
		return Screen<LevelSelectionScreen>("levelselection").levelHelper.slots[level].gameObject;
	}

	[Fact]
	public void ALevelIsUnlockedWithCoinsFromTheLevelSelection()
	{
		OpenLevels();
		Send("levelselection", "BuyLevelClicked", Slot(1));
		Assert.Equal("levelunlock", top);
		Send("levelunlock", "OkClicked");
		Assert.Equal("levelselection", top);
		// Once bought, the slot's button sends LevelClicked, so the level plays instead of
		// offering a purchase again.
		Assert.Equal("LevelClicked", Slot(1).GetComponent<UIButtonMessage>().functionName);
		Assert.Equal(LevelStatus.Unlocked, Reloaded().levelStatus[0, 1]);
	}

	[Fact]
	public void SkippingALevelFromThePauseMenuOrTheLevelEndPlaysIt()
	{
		OpenLevels();
		Send("levelselection", "LevelClicked", Slot(0));
		RunUntil(delegate { return top == "tutorial"; });
		// Losing focus is expected to bring up the pause screen that the next message goes to.
		EngineHost.SetFocus(false);
		Send("pause", "NextOrSkipButtonClicked");
		Send("levelunlock", "OkClicked");
		Assert.Contains("GameOver(World00,Level00) {Result=PauseSkipNext}", log);
		RunUntil(delegate { return top == "ingame" && PlayerData.instance.currentLevelIndex == 1; });

		GameController.instance.FrisbeeDidCrash(Frisbee.CrashType.Normal);
		RunUntil(delegate { return top == "levelend"; });
		Send("levelend", "NextOrSkipButtonClicked");
		Send("levelunlock", "OkClicked");
		RunUntil(delegate { return top == "ingame" && PlayerData.instance.currentLevelIndex == 2; });
		// Both skips are paid: level 1 from the pause menu and level 2 from the level end, so the
		// spent total is the sum of their unlock costs.
		Assert.Equal(GameData.GetLevelUnlockCost(0, 1) + GameData.GetLevelUnlockCost(0, 2), Reloaded().stats[Stat.CoinsSpentOnLevelSkip]);
	}

	[Fact]
	public void AnUpgradeIsBoughtToItsMaximumAndThenShowsMaxed()
	{
		StartTheGame();
		Send("front", "BackpackClicked");
		UIUpgradeHelper card = All<UIUpgradeHelper>("upgrades")[0];
		GameObject buy = card.transform.Find("buyButton").gameObject;
		for (int level = 1; level <= 5; level++)
		{
			// Before each of the five clicks, the label shows the price of the next level. The
			// costs 300, 900, 1800, 4000 and 8000 add to 15000.
			Assert.Equal(UpgradeData.GetPrice(Stat.CoinSpawnerLevel, level).ToString(), Text(card, "label"));
			buy.GetComponent<UIButtonMessage>().OnClick();
		}
		Assert.Equal("button_buy_large_gray", card.transform.Find("buyButtonBackground").GetComponent<UISprite>().spriteName);
		Assert.Equal(Strings.Get(StringID.MAXED), Text(card, "label"));
		Assert.Equal("5/5", Text(card, "progressBarLabel"));
		Assert.Equal(300 + 900 + 1800 + 4000 + 8000, Reloaded().stats[Stat.CoinsSpentOnUpgrades]);
	}

	void OpenCollection(int collection)
	{
		StartTheGame();
		Send("front", "BackpackClicked");
		Tab("upgrades", "Frisbees");
		Assert.Equal("frisbeecollections", top);
		// The collection is picked by its index, not by its position among the helpers.
		Send("frisbeecollections", "FrisbeeCollection", All<UIFrisbeesHelper>("frisbeecollections").First(t => t.GetIndex() == collection).gameObject);
		Assert.Equal("buyfrisbees", top);
	}

	GameObject Disc(FrisbeeID id)
	{
		return All<UIBuyFrisbeeHelper>("buyfrisbees").First(d => d.frisbeeID == id).gameObject;
	}

	/// <summary>The popup's price, which shows with its buy button.</summary>
	bool PriceShown()
	{
		return Screen<BuyFrisbeePopup>("buyfrisbeepopup").GetComponent<UICoinLabel>().label.gameObject.activeInHierarchy;
	}

	/// <summary>The disc's overlay cell: its tick, and its lock with the price.</summary>
	UIBuyFrisbeeOverlayHelper Cell(FrisbeeID id)
	{
		// The cell is a private field read by reflection, so renaming _overlay breaks this helper.
		return (UIBuyFrisbeeOverlayHelper)typeof(UIBuyFrisbeeHelper).GetField("_overlay", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Disc(id).GetComponent<UIBuyFrisbeeHelper>());
	}

	[Fact]
	public void ADestroyedUpgradeOrDiscScreenTakesItsModelsAndOverlayAlong()
	{
		OpenCollection(2);
		foreach (string name in new[] { "upgrades", "buyfrisbees" })
		{
			UIScreen screen = Screen<UIScreen>(name);
			FieldInfo parent3D = screen.GetType().GetField("parent3D", BindingFlags.NonPublic | BindingFlags.Instance);
			FieldInfo overlay = screen.GetType().GetField("overlayPanel", BindingFlags.NonPublic | BindingFlags.Instance);
			Transform models = (Transform) parent3D.GetValue(screen);
			GameObject overlayObject = ((UIPanel) overlay.GetValue(screen)).gameObject;
			UnityEngine.Object.Destroy(screen.gameObject);
			// Unity's == reports a destroyed object as null, so both the models and the overlay
			// must be gone along with the screen.
			Assert.True(models == null && overlayObject == null, name);
		}
	}

	[Fact]
	public void AnOwnedDiscIsChosenAndTheCollectionsArePaged()
	{
		OpenCollection(2);
		// Frisbee023 is owned in collection 2, so clicking it chooses it at once without a popup.
		// Its tick shows, its price is hidden and the previous choice, 024, loses its tick.
		Send("buyfrisbees", "FrisbeeClicked", Disc(FrisbeeID.Frisbee023));
		Assert.Equal("buyfrisbees", top);
		Assert.Equal(FrisbeeID.Frisbee023, Reloaded().currentFrisbeeId);
		UIBuyFrisbeeOverlayHelper chosen = Cell(FrisbeeID.Frisbee023);
		Assert.True(chosen.tick.gameObject.activeInHierarchy);
		Assert.False(chosen.uiCoinLabel.label.gameObject.activeInHierarchy);
		Assert.False(Cell(FrisbeeID.Frisbee024).tick.gameObject.activeInHierarchy);

		Send("buyfrisbees", "Previous");
		Send("buyfrisbees", "Previous");
		// Paging wraps: from collection 2, three Previous calls go 1, 0, 5. Next then wraps from 5
		// to 0, where Frisbee001 is.
		Send("buyfrisbees", "Previous");
		Assert.Equal(FrisbeeData.GetCollectionName(5), Screen<BuyFrisbeeScreen>("buyfrisbees").Title.text);
		Send("buyfrisbees", "Next");
		Assert.NotNull(Disc(FrisbeeID.Frisbee001));
	}

	[Fact]
	public void TheLevelSelectionOpensTheCollectionOfTheCurrentDisc()
	{
		OpenLevels();
		// Frisbee061 belongs to collection 4, so that is the collection the disc screen opens on.
		PlayerData.instance.currentFrisbeeId = FrisbeeID.Frisbee061;
		Send("levelselection", "FrisbeeSelection");
		Assert.Equal(FrisbeeData.GetCollectionName(4), Screen<BuyFrisbeeScreen>("buyfrisbees").Title.text);
	}

	[Fact]
	public void ALockedDiscIsBoughtWithCoinsAndChosen()
	{
		OpenCollection(0);
		Send("buyfrisbees", "FrisbeeClicked", Disc(FrisbeeID.Frisbee008));
		Assert.Equal("buyfrisbeepopup", top);
		Assert.True(PriceShown());
		Send("buyfrisbeepopup", "BuyClicked");
		Assert.Equal("buyfrisbees", top);

		PlayerData data = Reloaded();
		Assert.Equal(FrisbeeStatus.Unlocked, data.frisbeeStatus[FrisbeeID.Frisbee008]);
		Assert.Equal(FrisbeeID.Frisbee008, data.currentFrisbeeId);
		// The fresh profile has no coins, so the balance ends at minus the disc's cost.
		Assert.Equal(-FrisbeeData.GetFrisbeeCostToUnlock(FrisbeeID.Frisbee008), data.stats[Stat.StarCoinBalance]);
	}

	[Fact]
	public void TheChosenDiscAndALockedBonusDiscOfferNoPurchase()
	{
		OpenCollection(5);
		Send("buyfrisbees", "FrisbeeClicked", Disc(FrisbeeID.Frisbee051));
		Assert.False(PriceShown());
		// A locked bonus disc shows no price; its unlock label is expected to hold a number,
		// checked only by a digit match.
		Assert.Matches("[0-9]", Text(Screen<BuyFrisbeePopup>("buyfrisbeepopup"), "unlockLabel"));
		Send("buyfrisbeepopup", "BackClicked");
		Send("buyfrisbees", "Previous");
		Send("buyfrisbees", "Previous");
		// Three Previous calls page from collection 5 back to 2, where the chosen Frisbee024 is.
		Send("buyfrisbees", "Previous");

		Send("buyfrisbees", "FrisbeeClicked", Disc(FrisbeeID.Frisbee024));
		Assert.Equal("buyfrisbeepopup", top);
		Assert.False(PriceShown());
		// The chosen disc still opens the popup, but with no price and an empty unlock label.
		Assert.Equal("", Text(Screen<BuyFrisbeePopup>("buyfrisbeepopup"), "unlockLabel"));
	}

	[Fact]
	public void TrophiesAreBrowsedAndOnlyFoundOnesShowTheirOwnLook()
	{
		StartTheGame();
		TrophyID found = TrophyData.GetCollectionTrophy(1, 3);
		PlayerData.instance.trophyStatus[found] = TrophyStatus.Unlocked;
		Send("front", "BackpackClicked");
		Tab("upgrades", "Trophies");
		Send("trophies", "TrophyCollection", All<UITrophiesHelper>("trophies").First(t => t.GetCollection() == 0).gameObject);
		Assert.Equal("browsertrophies", top);
		// Next moves from collection 0 to 1, where the one found trophy is. Of the 10 models, 9
		// use the locked material.
		Send("browsertrophies", "Next");

		Material locked = (Material) Resources.Load("materials/locked_trophy");
		Renderer[] models = UIController.instance.cameraUI3D.GetComponentsInChildren<MotionForMenuElements>().Select(m => m.renderer).ToArray();
		Assert.Equal(10, models.Length);
		Assert.Equal(9, models.Count(r => r.material == locked));
		Assert.Equal(TrophyData.GetCollectionName(1), Screen<TrophyBrowserScreen>("browsertrophies").Title.text);
	}

	[Fact]
	public void TheStatisticsShowTheCountersFormattedAndFollowThemWhileShown()
	{
		StartTheGame();
		PlayerData.instance.stats[Stat.MetersFlown] = 1500;
		Send("front", "BackpackClicked");
		Tab("upgrades", "Statistics");
		Assert.Equal("statistics", top);
		UILabel values = All<UILabel>("statistics").First(l => l.name == "_columns0value");
		// 1500 metres show as 1.5 km, and the untouched seconds show as 0 s.
		Assert.Contains("1.5 km", values.text);
		Assert.Contains("0 s", values.text);

		PlayerData.instance.stats[Stat.SecondsFlown] = 5400;
		// While the screen is shown, a change of 5400 seconds updates the label to 1.5 h. After
		// leaving, the change to 30 leaves the label as it was.
		Assert.Contains("1.5 h", values.text);
		Send("statistics", "BackClicked");
		PlayerData.instance.stats[Stat.SecondsFlown] = 30;
		Assert.Contains("1.5 h", values.text);
	}
}
