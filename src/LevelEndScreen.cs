/*
 * Runs the end-of-level screen as a chain of coroutines. RunSequence shows a medal, frisbees,
 * trophies, opened gifts and a star and star-coin count-up on an instantiated 3D stage and a UI
 * overlay, then may show popups before ShowButtonsAndMissions reveals the buttons and missions.
 * Init must run first, because it creates the stage and overlay that every other method uses. Each
 * stage waits on an animation state or a timer, and a left mouse-up either speeds the stage up or
 * ends its wait. The popup buttons set shared flags that ShowPopup polls, while the other buttons
 * hand control to GameController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelEndScreen : UIScreen
{
    /// <summary>
    /// Each prefab is instantiated once in Init, and the copy is parented under UIController
    /// objects rather than under this screen. For that reason Hide and OnDestroy handle the copies
    /// directly.
    /// </summary>
    public GameObject overlayPrefab, threeDPrefab;
    /// <summary>
    /// Shared show clip that CreateTrophyObject adds at runtime to any trophy model that has no
    /// Animation component.
    /// </summary>
    public AnimationClip trophyShowAnimation;
    /// <summary>
    /// Root of the popup. ShowPopup slides its local X from the offscreen offset to 0 and back out.
    /// Show deactivates it.
    /// </summary>
    public Transform popupParent; 
    public UILabel popupMessage;
    /// <summary>
    /// UIButtonMessage components that SetupButtonCallback points at PopupButtonCancelClicked and
    /// PopupButtonOkClicked.
    /// </summary>
    public UIButtonMessage popupButtonCancel;
    public UILabel popupButtonCancelLabel;
    public UIButtonMessage popupButtonOk;
    public UILabel popupButtonOkLabel;

    // Timestamps
    private const float MINIMUM_APPEAR_DELAY = 0.8f;

    /// <summary>
    /// Seconds the medal stays on screen after its animation ends. A click ends this wait early.
    /// </summary>
    private const float MEDAL_SKIPPABLE_WAIT_DURATION = 2;
    /// <summary>
    /// Compared with AnimationState.normalizedTime, so the footer appears 40% of the way through
    /// the clip whatever the playback speed.
    /// </summary>
    private const float MEDAL_ANI_NORMALIZED_TIME_TO_SHOW_FOOTER = 0.4f; // Footer Text appears when mediall animation reaches this point

    // Controls the speed at which things speed up in skip-mode (and counters, see below). Set to 3 for "3x"
    private const float MEDAL_ANIMATION_SPEED_WHEN_SKIPPED = 3;

    /// <summary>
    /// The intro factor advances by deltaTime / 0.5 each frame. With the skip multiplier of 3 it
    /// advances 6 times deltaTime per second, so a skipped intro takes about 0.17 s.
    /// </summary>
    private const float FRISBEE_ANIMATE_IN_DURATION = 0.5f;
    private const float FRISBEE_SKIPPABLE_WAIT_DURATION = 2;
    private const float FRISBEE_ANIMATION_SPEED_WHEN_SKIPPED = 3;

    private const float TROPHY_ANIMATION_SPEED_WHEN_SKIPPED = 3;
    private const float TROPHY_ANI_NORMALIZED_TIME_TO_SHOW_FOOTER = 0.28f; // When trophy is visible

    private const float GIFT_ANIMATION_SPEED_WHEN_SKIPPED = 3;
    /// <summary>
    /// Base display time for one gift's loot. The star-coin branch splits it: (3 + 0.5) / 3, about
    /// 1.17 s, before the count-up, and 3 / 3 = 1 s after it.
    /// </summary>
    private const float GIFT_SKIPPABLE_WAIT_DURATION = 3;
    /// <summary>
    /// Target spin rates. SkippableWaitWithRotation ramps up to these from zero during the first
    /// quarter of the wait.
    /// </summary>
    private const float GIFT_LOOT_ROTATE_SPEED = 180; // degrees per second
    private const float GIFT_STARCOINS_ROTATE_SPEED = 20; // degrees per second
    /// <summary>
    /// Gift count-up length is Lerp(0.5, 1.2, amount * 0.05). Mathf.Lerp clamps t, so 20 or more
    /// coins take the full 1.2 s, and 10 coins take 0.5 + 0.7 * 0.5 = 0.85 s.
    /// </summary>
    private const float GIFT_COINCOUNTUP_DURATION_PER_COIN = 0.05f;
    private const float GIFT_COINCOUNTUP_DURATION_MIN = 0.5f;
    private const float GIFT_COINCOUNTUP_DURATION_MAX = 1.2f;
    /// <summary>
    /// Applied as the world model's starting local rotation before it spins about its own Y axis.
    /// </summary>
    private static readonly Quaternion GIFT_WORLD_START_ROT = Quaternion.Euler(340, -20, 0); // Not sure why, but the world model is rotate weird so we've adjusted it so it looks good when it appears
    private const float GIFT_WORLD_ROTATE_SPEED = 10; // Degrees per second
    /// <summary>
    /// The glow alpha falls by 1.5 per second, so the fade from 1 to 0 lasts about 0.67 s.
    /// </summary>
    private const float GIFTGLOW_FADESPEED = 1.5f;

    private const float COUNTUP_SKIPPABLE_WAIT_DURATION = 2;
    /// <summary>
    /// Star count-up length is Lerp(0.5, 1.2, stars * 0.05). It depends only on the star count, not
    /// on the star coins counted alongside.
    /// </summary>
    private const float COUNTUP_DURATION_PER_STAR = 0.05f;
    private const float COUNTUP_DURATION_MIN = 0.5f;
    private const float COUNTUP_DURATION_MAX = 1.2f;
    /// <summary>
    /// After a click, count-up time advances 4 times faster for the rest of that count-up.
    /// </summary>
    private const float COUNTUP_MULTIPLIER_WHEN_SKIPPED = 4; // count up faster when skipped

    /// <summary>
    /// The slide factor gains 4 * deltaTime per frame, so each slide takes about 0.25 s.
    /// </summary>
    private const float POPUP_ANI_SPEED = 4; // Speed of the "in and out" animations
    private const float POPUP_LOCALPOS_OFFSCREEN_OFFSET_X = 450; // Position when off screen. Not sure how to calculate this.
    /// <summary>
    /// PlayerPrefs key that stores the SecondsFlown stat from the last time the new-frisbees popup
    /// was shown.
    /// </summary>
    private const string POPUP_NEWFRISBEES_LASTSHOW_KEY = "lvlend_newfrisbee_time";
    /// <summary>
    /// 900 seconds of the SecondsFlown stat must pass before the popup can appear again.
    /// </summary>
    private const int POPUP_NEWFRISBEES_MIN_FLIGHTTIME_BETWEEN = 15 * 60; // 15 minutes

    /// <summary>
    /// Added to the buttons parent's local Y to get the start point of its slide-in.
    /// </summary>
    private const float BUTTONSPARENT_HIDE_OFFSETY = -200; // How far it hides down

    /// <summary>
    /// Local X, in the 3D stage's space, that Hide3DObject moves rewards to before they are
    /// destroyed or deactivated.
    /// </summary>
    private const float HIDE_POSX_FOR_3D_OBJECTS = -4; // X position they move to before disappearing (towards camera)
    private const float HIDE_DURATION = 0.3f;

    /// <summary>
    /// Passed to each mission item's tick coroutine. The move speed of 3 makes each slide of a
    /// replaced mission last about 0.33 s.
    /// </summary>
    private const float MISSIONS_TICK_ANI_SPEED = 4;
    private const float MISSIONS_POST_TICK_WAIT = 1;
    private const float MISSIONS_LABEL_FADE_SPEED = 6;
    private const float MISSIONS_POST_NEWMISSION_WAIT = 0.5f;
    private const float MISSIONS_MOVE_ANI_SPEED = 3;
    /// <summary>
    /// Local X distance a mission item slides out to the left, and the distance its replacement
    /// slides in from on the right.
    /// </summary>
    private const float MISSIONS_ITEM_MOVE_AMOUNT = 350; // Screen X position move amount

    /// <summary>
    /// Final scale of a frisbee. The intro animation grows it from 0 up to this value.
    /// </summary>
    private const float FRISBEEOBJECT_SCALE = 2;
    private const float TROPHYOBJECT_SCALE = 0.9f;
    private static readonly Vector3 TROPHYOBJECT_OFFSET = new Vector3(0, -0.1f, 0);
    
    private static readonly Vector3 WORLDOBJECT_OFFSET = new Vector3(0, -0.3f, 0);

    /// <summary>
    /// Minimum seconds between coin sounds, so the sound does not play on every frame the counter
    /// changes.
    /// </summary>
    private const float COUNTUP_COINSOUND_MIN_INTERVAL = 0.1f;
    
    // Runtime vars
    private string headerText = string.Empty;
    /// <summary>
    /// Footer position captured in Init. Hide3DObject drags the footer sideways, so
    /// ActivateAndResetFooter puts it back here before each new footer text.
    /// </summary>
    private Vector3 footerLabelBaseLocalPos;
    /// <summary>
    /// Cached so their playback speed can be set. The medal skip raises both speeds even when that
    /// glow object is inactive.
    /// </summary>
    private AnimationState glowBehindAniState, glowInFrontAniState;
    /// <summary>
    /// Setting this to true ends StarCoinRotation on its next frame. StarCoinRotation clears it
    /// when it starts, so the stop must be requested after the rotation has begun.
    /// </summary>
    private bool stopStarCoinRotationCoroutine = false;

    /// <summary>
    /// Set by the popup buttons and cleared by ShowPopup once the slide-in is done. Callers read
    /// popupDidClickOk after ShowPopup finishes.
    /// </summary>
    private bool popupDidClickOk;
    private bool popupDidClickCancel;

    /// <summary>
    /// Set by RunSequence. It decides whether Restart or Next/Skip gets the primary background. If
    /// Show runs without RunSequence, it keeps its last value, which starts as false.
    /// </summary>
    private bool buttonsShouldShowNextAsPrimary;
    
    /// <summary>
    /// Local X of the first mission item at Init. Every slot is re-centred to this X, so all items
    /// share one column.
    /// </summary>
    private float missionItemBasePosX;

    private LevelEnd3D threeD;
    private LevelEndOverlay overlay;

    /// <summary>
    /// Builds the 3D stage under the UI 3D camera and the overlay under the overlay anchor, then
    /// wires the buttons by method name and caches starting positions and glow animation states.
    /// </summary>
    public override void Init()
    {
        base.Init();

        GameObject threeDGo = (GameObject)Instantiate(threeDPrefab);
        Transform threeDTrans = threeDGo.transform;
        threeDTrans.parent = UIController.instance.cameraUI3D.transform;
        threeD = threeDGo.GetComponent<LevelEnd3D>();

        GameObject overlayGo = (GameObject)Instantiate(overlayPrefab);
        Transform overlayTrans = overlayGo.transform;
        overlayTrans.parent = UIController.instance.overlayAnchor.transform;
        // Scale and position are reset after reparenting so the overlay sits exactly on its
        // anchor.
        overlayTrans.localScale = Vector3.one;
        overlayTrans.localPosition = Vector3.zero;
        this.overlay = overlayGo.GetComponent<LevelEndOverlay>();
        
        // UIButtonMessage calls these methods by name string, so renaming any public handler below
        // breaks its button without a compile error.
        SetupButtonCallback(this.overlay.buttonNextOrSkip.gameObject, "NextOrSkipButtonClicked");
        SetupButtonCallback(this.overlay.buttonMainMenu.gameObject, "MainMenuButtonClicked");
        SetupButtonCallback(this.overlay.buttonRestart.gameObject, "RestartButtonClicked");

        SetupButtonCallback(popupButtonOk.gameObject, "PopupButtonOkClicked");
        SetupButtonCallback(popupButtonCancel.gameObject, "PopupButtonCancelClicked");
        
        SetupButtonCallback(this.overlay.buttonStash.gameObject, "StashButtonClicked");

        // The button starts with the skip text. ShowButtonsAndMissions later chooses between this
        // label and an icon.
        this.overlay.buttonNextOrSkipLabel.text = Strings.Get(StringID.LEVELEND_SKIPBUTTON);
        this.overlay.stashLabel.text = Strings.Get(StringID.LEVELEND_BUTTON_STASH);
        popupButtonOkLabel.text = Strings.Get(StringID.LEVELEND_POPUP_BTNOK);
        popupButtonCancelLabel.text = Strings.Get(StringID.LEVELEND_POPUP_BTNCANCEL);
        
        footerLabelBaseLocalPos = this.overlay.footerLabel.transform.localPosition;
        // Read before any mission animation moves the items. It requires missionItems to have at
        // least one entry.
        missionItemBasePosX = this.overlay.missionItems[0].transform.localPosition.x;
        
        // Each glow animation is indexed by its default clip's name, so both glow objects need an
        // Animation with a clip assigned.
        glowBehindAniState = threeD.glowBehind.animation[threeD.glowBehind.animation.clip.name];
        glowInFrontAniState = threeD.glowInfront.animation[threeD.glowInfront.animation.clip.name];
    }

    /// <summary>
    /// Shows the buttons and missions straight away without animating them. Completed missions are
    /// therefore neither ticked nor replaced on this path.
    /// </summary>
    public override void Show()
    {
        base.Show();
        
        popupParent.gameObject.SetActiveRecursively(false);
        StartCoroutine(ShowButtonsAndMissions(false));
    }

    public override void Hide()
    {
        // The overlay and 3D stage are not children of this screen, so base.Hide does not reach
        // them. The null checks allow Hide before Init or after OnDestroy.
        base.Hide();

        if(overlay != null) overlay.gameObject.SetActiveRecursively(false);
        if(threeD != null) threeD.gameObject.SetActiveRecursively(false);
    }
    
    public override bool shouldFreezeBackground { get { return false; } }

    /// <summary>
    /// Destroys the instantiated overlay and stage, which are parented elsewhere and would
    /// otherwise outlive this screen.
    /// </summary>
    private void OnDestroy()
    {
        if(overlay != null)
        {
            Destroy(overlay.gameObject);
            overlay = null;
        }
        
        if(threeD != null)
        {
            Destroy(threeD.gameObject);
            threeD = null;
        }
    }
    
    /// <summary>
    /// Plays the stages in a fixed order: medal, frisbees, trophies, gifts, count-up, bonus-level
    /// popup and new-frisbee popup. A stage is skipped when its list is null or empty, or when its
    /// count is zero. Pressing OK on either popup ends the coroutine with yield break, so
    /// ShowButtonsAndMissions is never reached. Otherwise the sequence ends by starting
    /// ShowButtonsAndMissions with animation.
    /// </summary>
    IEnumerator RunSequence(string header, LevelStatus levelResult, List<TrophyID> trophies, List<FrisbeeID> frisbees, List<LootTableID> giftLootTables, int stars, int starCoins, int unlockedBonusLevelWorldIndex, int unlockedBonusLevelLevelIndex)
    {
        // Init with given variable data
        headerText = header;
        // Relies on LevelStatus ordering. Any result at or above CompletedTrophy makes Next the
        // primary button.
        buttonsShouldShowNextAsPrimary = (levelResult >= LevelStatus.CompletedTrophy);
        
        // Init GameObjects
        overlay.gameObject.SetActive(true);
        threeD.gameObject.SetActive(true);
        // Every child starts inactive, and each stage below enables only what it shows.
        overlay.transform.SetChildrenActiveRecursively(false);
        threeD.transform.SetChildrenActiveRecursively(false);
        Transform footerTransform = overlay.footerLabel.transform;

        // Get some values at the beginning so they don't change while we're giving it to the player
        int starCoinsBeforeFlick = PlayerData.instance.stats[Stat.StarCoinBalance] - starCoins;
        
        // Minimum appear delay
        float waitTime = MINIMUM_APPEAR_DELAY;
        // Waits until at least 0.8 s have passed and the screen fader has stopped. Both conditions
        // must hold.
        while(UIController.instance.screenFader.isFading || waitTime > 0)
        {
            waitTime -= Time.deltaTime;
            yield return null;
        }
        
        overlay.headerLabel.gameObject.active = true;
        overlay.headerLabel.text = headerText;
        overlay.footerLabel.text = string.Empty;

        // Results other than the three medal results skip this block entirely.
        if(levelResult == LevelStatus.CompletedBronze || levelResult == LevelStatus.CompletedSilver || levelResult == LevelStatus.CompletedGold)
        {
            Transform currentMedal;
            bool useGlowBehind, useGlowInfront;
            string footerString;
            
            // Gold uses both glows, silver uses only the front glow, and bronze uses none.
            if(levelResult == LevelStatus.CompletedGold)
            {
                currentMedal = threeD.medalGold;
                useGlowBehind = true; useGlowInfront = true;
                footerString = Strings.Get(StringID.LEVELEND_MEDAL_GOLD);
            }
            else if(levelResult == LevelStatus.CompletedSilver)
            {
                currentMedal = threeD.medalSilver;
                useGlowBehind = false; useGlowInfront = true;
                footerString = Strings.Get(StringID.LEVELEND_MEDAL_SILVER);
            }
            else
            {
                currentMedal = threeD.medalBronze;
                useGlowBehind = false; useGlowInfront = false;
                footerString = Strings.Get(StringID.LEVELEND_MEDAL_BRONZE);
            }

            // Medal animation
            currentMedal.gameObject.SetActiveRecursively(true);
            currentMedal.localPosition = Vector3.zero;
            
            if(useGlowBehind) 
            {
                threeD.glowBehind.gameObject.SetActiveRecursively(true); 
                glowBehindAniState.speed = 1;
                threeD.glowBehind.animation.Play(); 
            }            

            if(useGlowInfront) 
            {
                threeD.glowInfront.gameObject.SetActiveRecursively(true); 
                glowInFrontAniState.speed = 1;
                threeD.glowInfront.animation.Play(); 
            }
                
            Animation medalAni = currentMedal.animation;
            AnimationState medalAniState = medalAni[medalAni.clip.name];
            medalAniState.speed = 1;
            medalAni.Play();

            // Ends when the clip reaches its end or its state is disabled by playback stopping. A
            // click triples the speed of the medal and of both glow states.
            while(medalAniState.enabled && medalAniState.normalizedTime < 1)
            {
                if(Input.GetMouseButtonUp(0)) 
                {
                    medalAniState.speed = MEDAL_ANIMATION_SPEED_WHEN_SKIPPED;
                    glowBehindAniState.speed = MEDAL_ANIMATION_SPEED_WHEN_SKIPPED;
                    glowInFrontAniState.speed = MEDAL_ANIMATION_SPEED_WHEN_SKIPPED;
                }
                
                // The footer's active flag makes the text and sound fire once. It was cleared
                // before this stage began.
                if(!overlay.footerLabel.gameObject.active && medalAniState.normalizedTime > MEDAL_ANI_NORMALIZED_TIME_TO_SHOW_FOOTER)
                {
                    ActivateAndResetFooter(footerString);
                    UISoundController.Play(UISoundController.Sound.LevelEndMedal);
                }
                
                yield return null;
            }

            yield return StartCoroutine(SkippableWait(MEDAL_SKIPPABLE_WAIT_DURATION));

            if(useGlowBehind) threeD.glowBehind.gameObject.SetActiveRecursively(false);
            if(useGlowInfront) threeD.glowInfront.gameObject.SetActiveRecursively(false);
            
            // Slides the medal to X -4 over 0.3 s, and the footer label follows it horizontally on
            // screen.
            yield return StartCoroutine(Hide3DObject(currentMedal, HIDE_POSX_FOR_3D_OBJECTS, HIDE_DURATION, footerTransform));
            
            overlay.footerLabel.gameObject.active = false;
            currentMedal.gameObject.SetActiveRecursively(false);
        }
        
        StarCounter.instance.Hide(false);

        // Iterate through given frisbees
        if(frisbees != null && frisbees.Count > 0)
        {
            foreach(FrisbeeID frisbeeId in frisbees)
            {
                GameObject frisbeeGO = CreateFrisbeeObject(frisbeeId);
                Transform frisbeeTrans = frisbeeGO.transform;
                
                // Flick animation from (local) rot 0 and opening its angle as speed slows down
                Quaternion fromLocalRot = Quaternion.identity;
                // The target rotation is the tilt that CreateFrisbeeObject set. The loop eases
                // from identity to that tilt while the scale grows from 0 to 2.
                Quaternion toLocalRot = frisbeeTrans.localRotation;

                float aniSpeed = 1 / FRISBEE_ANIMATE_IN_DURATION;
                float aniFactor = 0;
                float aniSpeedMultiplier = 1;
                while(aniFactor < 1)
                {
                    // aniSpeedMultiplier is reset for each frisbee, so a click speeds up only the
                    // current one.
                    if(Input.GetMouseButtonUp(0)) aniSpeedMultiplier = FRISBEE_ANIMATION_SPEED_WHEN_SKIPPED;
                    aniFactor = Mathf.Clamp01(aniFactor + aniSpeed * aniSpeedMultiplier * Time.deltaTime);
                    frisbeeTrans.localRotation = Quaternion.Lerp(fromLocalRot, toLocalRot, aniFactor);
                    float localScale = FRISBEEOBJECT_SCALE * aniFactor;
                    frisbeeTrans.localScale = new Vector3(localScale, localScale, localScale);
                    yield return null;
                }
                
                // Show its name and wait
                ActivateAndResetFooter(Strings.Get(FrisbeeData.GetFrisbeeName(frisbeeId)));
                UISoundController.Play(UISoundController.Sound.LevelEndFrisbee);
                // Unlike the trophy stage, frisbees get a skippable hold after the intro before
                // they are hidden.
                yield return StartCoroutine(SkippableWait(FRISBEE_SKIPPABLE_WAIT_DURATION));

                // Destroy it
                yield return StartCoroutine(Hide3DObject(frisbeeTrans, HIDE_POSX_FOR_3D_OBJECTS, HIDE_DURATION, footerTransform));
                Destroy(frisbeeGO);
                overlay.footerLabel.gameObject.active = false;
            }
        }

        // Iterate through given trophies
        if(trophies != null && trophies.Count > 0)
        {
            foreach(TrophyID trophyId in trophies)
            {
                // The trophy plays either its model's own clip or the trophyShowAnimation clip
                // that CreateTrophyObject added.
                Transform trophyTrans = CreateTrophyObject(trophyId);
                Animation trophyAni = trophyTrans.animation;
                AnimationState trophyAniState = trophyAni[trophyAni.clip.name];
                trophyAniState.speed = 1;
                trophyAni.Play();

                // A trophy is hidden as soon as its clip ends, with no hold afterwards.
                while(trophyAniState.enabled && trophyAniState.normalizedTime < 1)
                {
                    if(Input.GetMouseButtonUp(0)) trophyAniState.speed = TROPHY_ANIMATION_SPEED_WHEN_SKIPPED;
                    
                    if(!overlay.footerLabel.gameObject.active && trophyAniState.normalizedTime > TROPHY_ANI_NORMALIZED_TIME_TO_SHOW_FOOTER)
                    {
                        string footerString = Strings.Get(TrophyData.GetTrophyName(trophyId));
                        ActivateAndResetFooter(footerString);
                        UISoundController.Play(UISoundController.Sound.LevelEndTrophy);
                    }

                    yield return null;
                }
                
                // Destroy it
                yield return StartCoroutine(Hide3DObject(trophyTrans, HIDE_POSX_FOR_3D_OBJECTS, HIDE_DURATION, footerTransform));
                Destroy(trophyTrans.gameObject);
                trophyTrans = null;
                overlay.footerLabel.gameObject.active = false;
            }
        }

        // Iterate through given gifts
        if(giftLootTables != null && giftLootTables.Count > 0)
        {
            foreach(LootTableID lootTableId in giftLootTables)
            {
                // Show gift object
                UISoundController.Play(UISoundController.Sound.LevelEndGiftShow);
                // The single gift object on the stage is reused for every loot table in the list.
                threeD.gift.SetActiveRecursively(true);
                Animation giftAni = threeD.gift.animation;
                AnimationState giftAniState = giftAni[giftAni.clip.name];
                giftAniState.speed = 1;
                giftAni.Play();
                
                while(giftAniState.enabled && giftAniState.normalizedTime < 1)
                {
                    if(Input.GetMouseButtonUp(0)) giftAniState.speed = GIFT_ANIMATION_SPEED_WHEN_SKIPPED;
                    yield return null;
                }
                
                // Hide gift + particle effect
                threeD.gift.SetActiveRecursively(false);
                // The glow fade runs in parallel and is not awaited.
                StartCoroutine(AnimateGiftGlow());
                threeD.giftParticles.gameObject.SetActiveRecursively(true);
                // Clear before Play restarts the burst cleanly for each gift.
                threeD.giftParticles.Clear();
                threeD.giftParticles.Play();
                UISoundController.Play(UISoundController.Sound.LevelEndGiftOpen);

                Loot loot = LootData.GetLoot(lootTableId);

                // The stat is incremented once per gift. It is saved together with the others
                // after the last gift.
                PlayerData.instance.stats[Stat.LootBoxesOpened] = PlayerData.instance.stats[Stat.LootBoxesOpened] + 1;
                
                // Show the loot item
                if(loot.item == LootItemID.Frisbee)
                {
                    GameObject frisbeeGO = CreateFrisbeeObject(loot.frisbee);
                    ActivateAndResetFooter(Strings.Get(FrisbeeData.GetFrisbeeName(loot.frisbee)));
                    yield return StartCoroutine(SkippableWaitWithRotation(GIFT_SKIPPABLE_WAIT_DURATION, frisbeeGO.transform, GIFT_LOOT_ROTATE_SPEED));
                    yield return StartCoroutine(Hide3DObject(frisbeeGO.transform, HIDE_POSX_FOR_3D_OBJECTS, HIDE_DURATION, footerTransform));
                    Destroy(frisbeeGO);
                }
                else if(loot.item == LootItemID.StarCoins)
                {
                    threeD.starCoinsLoot.SetActiveRecursively(true);
                    Transform trans = threeD.starCoinsLoot.transform;
                    Vector3 baseLocalPos = trans.localPosition;
                    Quaternion baseLocalRot = trans.localRotation;
                    ActivateAndResetFooter(string.Format(Strings.Get(StringID.LEVELEND_GIFT_COINS), loot.amount));
                    // The rotation runs in parallel until stopStarCoinRotationCoroutine is set
                    // before the hide.
                    StartCoroutine(StarCoinRotation(trans, GIFT_STARCOINS_ROTATE_SPEED));
                    
                    // Animate star coin counter to the current amount. This is necessary because we
                    // showed the level end star coin count-up, and we need to ease it into the current
                    // count without showing there Before The Gift. Otherwise it looks really awkward.
                    StarCounter.instance.Show(StarCounter.Mode.StarCoins, false, false);
                    // Starts the counter below both this gift and the level's coins. For example,
                    // a balance of 150 with loot.amount 20 and starCoins 30 gives 100. The counter
                    // then rises to 120, and the later level count-up starts from 150 - 30 = 120.
                    int prevCoins = PlayerData.instance.stats[Stat.StarCoinBalance] - loot.amount - starCoins;
                    StarCounter.instance.SetValue(prevCoins, false);
                    
                    yield return StartCoroutine(SkippableWait((GIFT_SKIPPABLE_WAIT_DURATION + 0.5f) / 3));

                    // Do countUp
                    float countUpDuration = Mathf.Lerp(GIFT_COINCOUNTUP_DURATION_MIN, GIFT_COINCOUNTUP_DURATION_MAX, loot.amount * GIFT_COINCOUNTUP_DURATION_PER_COIN);
                    float countUpTime = 0;
                    bool skipped = false;
                    int lastStarCounterValue = prevCoins;
                    float lastCoinSoundTime = 0;
                    while(countUpTime < countUpDuration)
                    {
                        if(Input.GetMouseButtonUp(0)) skipped = true;
                        // Time advances by deltaTime, or by 4 times deltaTime once a click has
                        // been seen. The loop ends when countUpTime reaches the duration.
                        countUpTime += Time.deltaTime * (skipped ? COUNTUP_MULTIPLIER_WHEN_SKIPPED : 1);
                        float countFactor = Mathf.Clamp01(countUpTime / countUpDuration);
                        // The footer counts down while the counter counts up. For example, with
                        // amount 20 at countFactor 0.25 the footer shows 15 and the counter shows
                        // prevCoins + 5.
                        int coinCount = Mathf.RoundToInt(loot.amount * (1 - countFactor));
                        overlay.footerLabel.text = string.Format(Strings.Get(StringID.LEVELEND_GIFT_COINS), coinCount);
                        int starCounterValue = prevCoins + Mathf.RoundToInt(loot.amount * countFactor);
                        // The counter is updated only when its value changes, and the coin sound
                        // is limited to one play per 0.1 s.
                        if(starCounterValue != lastStarCounterValue)
                        {
                            StarCounter.instance.SetValue(starCounterValue, true);
                            lastStarCounterValue = starCounterValue;
                            if(Time.time >= lastCoinSoundTime + COUNTUP_COINSOUND_MIN_INTERVAL)
                            {
                                lastCoinSoundTime = Time.time;
                                UISoundController.Play(UISoundController.Sound.LevelEndCoinCountUp);
                            }
                        }
                        yield return null;
                    }

                    // Wait
                    yield return StartCoroutine(SkippableWait(GIFT_SKIPPABLE_WAIT_DURATION / 3));

                    // Hide star coin object
                    stopStarCoinRotationCoroutine = true;
                    yield return StartCoroutine(Hide3DObject(trans, HIDE_POSX_FOR_3D_OBJECTS, HIDE_DURATION, footerTransform));
                    threeD.starCoinsLoot.SetActiveRecursively(false);
                    // The star-coin object belongs to the stage and is reused, so its position and
                    // rotation are restored for any later gift.
                    trans.localPosition = baseLocalPos;
                    trans.localRotation = baseLocalRot;
                }
                else if(loot.item == LootItemID.Trophy)
                {
                    GameObject trophyGO = CreateTrophyObject(loot.trophy).gameObject;
                    ActivateAndResetFooter(Strings.Get(TrophyData.GetTrophyName(loot.trophy)));
                    yield return StartCoroutine(SkippableWaitWithRotation(GIFT_SKIPPABLE_WAIT_DURATION, trophyGO.transform, GIFT_LOOT_ROTATE_SPEED));
                    yield return StartCoroutine(Hide3DObject(trophyGO.transform, HIDE_POSX_FOR_3D_OBJECTS, HIDE_DURATION, footerTransform));
                    Destroy(trophyGO);
                }
                else if(loot.item == LootItemID.Upgrade)
                {
                    GameObject upgradeGO = CreateUpgradeObject(loot.stat);
                    // The footer shows the upgrade's name and the stat's current value, read after
                    // the loot was rolled.
                    string footerString = string.Format(Strings.Get(StringID.LEVELEND_GIFT_UPGRADE), Strings.Get(UpgradeData.GetName(loot.stat)), PlayerData.instance.stats[loot.stat]);
                    ActivateAndResetFooter(footerString);
                    yield return StartCoroutine(SkippableWaitWithRotation(GIFT_SKIPPABLE_WAIT_DURATION, upgradeGO.transform, GIFT_LOOT_ROTATE_SPEED));
                    yield return StartCoroutine(Hide3DObject(upgradeGO.transform, HIDE_POSX_FOR_3D_OBJECTS, HIDE_DURATION, footerTransform));
                    Destroy(upgradeGO);
                }
                else if(loot.item == LootItemID.Xp)
                {
                    threeD.xpLoot.SetActiveRecursively(true);
                    Transform trans = threeD.xpLoot.transform;
                    Vector3 baseLocalPos = trans.localPosition;
                    Quaternion baseLocalRot = trans.localRotation;
                    ActivateAndResetFooter(string.Format(Strings.Get(StringID.LEVELEND_GIFT_XP), loot.amount));
                    yield return StartCoroutine(SkippableWaitWithRotation(GIFT_SKIPPABLE_WAIT_DURATION, trans, GIFT_LOOT_ROTATE_SPEED));
                    yield return StartCoroutine(Hide3DObject(trans, HIDE_POSX_FOR_3D_OBJECTS, HIDE_DURATION, footerTransform));
                    threeD.xpLoot.SetActiveRecursively(false);
                    // The XP object is reused like the star-coin object, so its position and
                    // rotation are restored.
                    trans.localPosition = baseLocalPos;
                    trans.localRotation = baseLocalRot;
                }
                else if(loot.item == LootItemID.Level)
                {
                    GameObject worldGO = CreateWorldObject(loot.world);
                    worldGO.transform.localRotation = GIFT_WORLD_START_ROT;
                    // loot.level is added to 1 for display, so index 0 shows as level 1.
                    string footerString = string.Format(Strings.Get(StringID.LEVELEND_GIFT_LEVEL), Strings.Get(GameData.GetWorldName(loot.world)), loot.level + 1);
                    ActivateAndResetFooter(footerString);
                    yield return StartCoroutine(SkippableWaitWithRotation(GIFT_SKIPPABLE_WAIT_DURATION, worldGO.transform, GIFT_WORLD_ROTATE_SPEED));
                    yield return StartCoroutine(Hide3DObject(worldGO.transform, HIDE_POSX_FOR_3D_OBJECTS, HIDE_DURATION, footerTransform));
                    Destroy(worldGO);
                }
                else 
                {
                    Debug.LogError("LevelEnd: Unhandled loot type: " + loot.item, this);
                }
            }
            
            // Runs once after all gifts: it hides the footer and particles and saves PlayerData,
            // including the LootBoxesOpened increments.
            overlay.footerLabel.gameObject.active = false;
            threeD.giftParticles.gameObject.SetActiveRecursively(false);

            PlayerData.instance.Save();
        }
        
        // Animate stars counting up if needed
        if(stars > 0 || starCoins > 0)
        {
            // -- First count up stars
            StarCounter.instance.Show(StarCounter.Mode.StarCoins, false, false);
            // Balance before this level's coins. For example, a balance of 150 with starCoins 30
            // makes the counter rise from 120 to 150.
            int prevCoins = PlayerData.instance.stats[Stat.StarCoinBalance] - starCoins;
            StarCounter.instance.SetValue(prevCoins, false);
            
            overlay.countUpParent.gameObject.SetActiveRecursively(true);
            overlay.countUpStarsLabel.text = "0";
            overlay.countUpStarCoinsLabel.text = "0";

            // Scale up countup element
            float aniFactorRaw = 0;
            float aniSpeed = 1 / HIDE_DURATION;
            while(aniFactorRaw < 1)
            {
                aniFactorRaw = Mathf.Clamp01(aniFactorRaw + aniSpeed * Time.deltaTime);
                // Cosine ease: 0.5 - 0.5 * cos(pi * t) gives 0 at t = 0, 0.5 at t = 0.5 and 1 at t
                // = 1. The Y scale grows from 0 to 1 over 0.3 s.
                float aniFactor = 0.5f + 0.5f * Mathf.Cos(Mathf.PI + aniFactorRaw * Mathf.PI);
                overlay.countUpParent.localScale = new Vector3(1, aniFactor, 1);
                yield return null;
            }

            yield return StartCoroutine(SkippableWait(0.5f));

            // Start count-up
            float countUpDuration = Mathf.Lerp(COUNTUP_DURATION_MIN, COUNTUP_DURATION_MAX, stars * COUNTUP_DURATION_PER_STAR);
            float countUpTime = 0;
            bool skipped = false;
            int lastStarLabelValue = 0, lastCoinLabelValue = 0;
            float lastCoinSoundTime = 0;
            while(countUpTime < countUpDuration)
            {
                if(Input.GetMouseButtonUp(0)) skipped = true;
                countUpTime += Time.deltaTime * (skipped ? COUNTUP_MULTIPLIER_WHEN_SKIPPED : 1);
                float countFactor = Mathf.Clamp01(countUpTime / countUpDuration);

                // FloorToInt reaches the full totals only when countFactor is 1. Each change plays
                // the star sound, and the sound is not throttled.
                int starLabelValue = Mathf.FloorToInt(stars * countFactor);
                if(starLabelValue != lastStarLabelValue)
                {
                    overlay.countUpStarsLabel.text = starLabelValue.ToString();
                    lastStarLabelValue = starLabelValue;
                    UISoundController.Play(UISoundController.Sound.LevelEndStarCountUp);
                }
                
                int coinLabelValue = Mathf.FloorToInt(starCoins * countFactor);
                if(coinLabelValue != lastCoinLabelValue)
                {
                    overlay.countUpStarCoinsLabel.text = coinLabelValue.ToString();
                    // The top counter follows the coin label, so it reaches prevCoins + starCoins
                    // together with the label.
                    StarCounter.instance.SetValue(prevCoins + coinLabelValue, true);
                    lastCoinLabelValue = coinLabelValue;
                    if(Time.time >= lastCoinSoundTime + COUNTUP_COINSOUND_MIN_INTERVAL)
                    {
                        lastCoinSoundTime = Time.time;
                        UISoundController.Play(UISoundController.Sound.LevelEndCoinCountUp);
                    }
                }
                
                yield return null;
            }
            
            // Writes the exact totals and the final counter value once the loop has ended.
            overlay.countUpStarsLabel.text = stars.ToString();
            overlay.countUpStarCoinsLabel.text = starCoins.ToString();
            StarCounter.instance.SetValue(prevCoins + starCoins, true);

            // Wait
            yield return StartCoroutine(SkippableWait(COUNTUP_SKIPPABLE_WAIT_DURATION));

            // Scale down countup element
            aniFactorRaw = 0;
            while(aniFactorRaw < 1)
            {
                aniFactorRaw = Mathf.Clamp01(aniFactorRaw + aniSpeed * Time.deltaTime);
                float aniFactor = 0.5f + 0.5f * Mathf.Cos(Mathf.PI + aniFactorRaw * Mathf.PI);
                // Uses the same ease in reverse, shrinking the Y scale from 1 to 0.
                overlay.countUpParent.localScale = new Vector3(1, 1 - aniFactor, 1);
                yield return null;
            }

            overlay.countUpParent.gameObject.SetActiveRecursively(false);
        }
        
        // Check if we got a new bonus level
        if(unlockedBonusLevelWorldIndex >= 0 && unlockedBonusLevelLevelIndex >= 0)
        {
            yield return StartCoroutine(ShowPopup(Strings.Get(StringID.LEVELEND_POPUP_NEWBONUSLEVEL)));
            
            if(popupDidClickOk) // Player has pressed OK, so start the level
            {   
                // Switches the current world and level to the bonus level and starts it. yield
                // break skips every remaining step, including the buttons.
                PlayerData.instance.currentWorldIndex = unlockedBonusLevelWorldIndex;
                PlayerData.instance.currentLevelIndex = unlockedBonusLevelLevelIndex;
                GameController.instance.StartGame();
                yield break;
            }
        }

        // Check if any new frisbees became buyable
        if(PlayerData.instance.frisbeeStatus.AnyNewFrisbeesBuyable(starCoinsBeforeFlick, PlayerData.instance.stats[Stat.StarCoinBalance]))
        {
            bool showNewFrisbeesPopup = true;

            // Limit appearance of this popup for every X minutes flight time
            if(PlayerPrefs.HasKey(POPUP_NEWFRISBEES_LASTSHOW_KEY))
            {
                // If the key is missing the popup is allowed. Otherwise, for example, a last show
                // at 3000 s allows it again from 3900 s, so a flightTime of 3500 suppresses it.
                int lastShowtTime = PlayerPrefs.GetInt(POPUP_NEWFRISBEES_LASTSHOW_KEY);
                int flightTime = PlayerData.instance.stats[Stat.SecondsFlown];
                int allowedTime = lastShowtTime + POPUP_NEWFRISBEES_MIN_FLIGHTTIME_BETWEEN;
                if(flightTime < allowedTime)
                {
                    showNewFrisbeesPopup = false;
                    Debug.Log("LevelEnd: Cannot show NewFrisbees popup yet. lastShowtTime: " + lastShowtTime + "  Allowed time: " + allowedTime + "  flightTime: " + flightTime, this);
                }
            }
        
            if(showNewFrisbeesPopup == true)
            {
                // The show time is stored before the popup appears, so a Cancel also starts the
                // 15-minute gap.
                PlayerPrefs.SetInt(POPUP_NEWFRISBEES_LASTSHOW_KEY, PlayerData.instance.stats[Stat.SecondsFlown]);
                yield return StartCoroutine(ShowPopup(Strings.Get(StringID.LEVELEND_POPUP_NEWFRISBEES)));
                if(popupDidClickOk) // Player pressed OK, goto frisbee selection
                {
                    GameController.instance.GotoMainMenu(GameController.GotoMainMenuScreen.FrisbeeCollections);
                    yield break;
                }
            }
        }

        StarCounter.instance.Show(StarCounter.Mode.StarCoins, true, false);
        // The animated call also ticks completed missions and replaces them with new ones.
        StartCoroutine(ShowButtonsAndMissions());
    }
    
    /// <summary>
    /// Slides the popup in from X 450 to 0, waits until either flag is set, slides it out to X
    /// -450, then deactivates it. The flags are cleared only after the slide-in, so a click during
    /// the slide-in is lost. Only the X of the local position changes.
    /// </summary>
    IEnumerator ShowPopup(string message)
    {
        popupMessage.text = message;
        popupParent.gameObject.SetActiveRecursively(true);
        Vector3 localPos = popupParent.localPosition;

        // "Slide in" popup 
        float aniFactor = 0;
        while(aniFactor < 1)
        {
            aniFactor = Mathf.Clamp01(aniFactor + POPUP_ANI_SPEED * Time.deltaTime);
            localPos.x = Mathf.Lerp(POPUP_LOCALPOS_OFFSCREEN_OFFSET_X, 0, aniFactor);
            popupParent.localPosition = localPos;
            yield return null;
        }
        
        // Wait for user to click something
        popupDidClickOk = false; popupDidClickCancel = false;
        while(!popupDidClickOk && !popupDidClickCancel)
        {
            yield return null;
        }

        // "Slide out" popup
        aniFactor = 0;
        while(aniFactor < 1)
        {
            aniFactor = Mathf.Clamp01(aniFactor + POPUP_ANI_SPEED * Time.deltaTime);
            localPos.x = Mathf.Lerp(0, -POPUP_LOCALPOS_OFFSCREEN_OFFSET_X, aniFactor);
            popupParent.localPosition = localPos;
            yield return null;
        }
        
        popupParent.gameObject.SetActiveRecursively(false);
    }
    
    /// <summary>
    /// Resets the footer to its Init position, because Hide3DObject may have moved it, then
    /// activates it and sets its text.
    /// </summary>
    void ActivateAndResetFooter(string text)
    {
        overlay.footerLabel.transform.localPosition = footerLabelBaseLocalPos;
        overlay.footerLabel.gameObject.active = true;
        overlay.footerLabel.text = text;
    }

    /// <summary>
    /// Sets up the header, the button backgrounds, the Next/Skip label and the mission items. With
    /// animate true, it scales in the missions, slides up the buttons, then ticks each completed
    /// mission and swaps in a new one. With animate false, it only sets the missions scale to 1 and
    /// leaves the buttons where they are.
    /// </summary>
    IEnumerator ShowButtonsAndMissions(bool animate=true)
    {
        // Set them up
        overlay.gameObject.SetActive(true);
        // The header is filled only when it is not already active, as on the Show path.
        // RunSequence has already set it otherwise.
        if(!overlay.headerLabel.gameObject.active)
        {
            overlay.headerLabel.gameObject.active = true;
            overlay.headerLabel.text = headerText;
        }
        overlay.buttonsParent.gameObject.SetActiveRecursively(true);
        // Exactly one background variant of each button is active. The primary variant goes to
        // Next when buttonsShouldShowNextAsPrimary is true, and to Restart otherwise.
        overlay.buttonRestartBg.active = buttonsShouldShowNextAsPrimary;
        overlay.buttonRestartBgPrimary.active = !buttonsShouldShowNextAsPrimary;
        overlay.buttonNextOrSkipBg.active = !buttonsShouldShowNextAsPrimary;
        overlay.buttonNextOrSkipBgPrimary.active = buttonsShouldShowNextAsPrimary;

        // Shows the skip text under the same conditions in which NextOrSkipButtonClicked opens the
        // buy-level screen: a Normal world whose next level exists but is not unlocked. Otherwise
        // the icon is shown.
        bool showSkip = (GameData.GetWorldType(PlayerData.instance.currentWorldIndex) == GameData.WorldType.Normal && GameController.instance.HasNextLevelInWorld() && !GameController.instance.HasUnlockedNextLevelInWorld());
        overlay.buttonNextOrSkipLabel.gameObject.active = showSkip;
        overlay.buttonNextOrSkipIcon.active = !showSkip;
        overlay.missionsParent.gameObject.SetActiveRecursively(true);
        
        // Assumes missionItems has at least SLOT_COUNT entries. Each item is re-centred in case an
        // earlier run left it slid away.
        for(int slot = 0; slot < MissionControl.SLOT_COUNT; slot++)
        {
            Mission m = PlayerData.instance.missions[slot];
            overlay.missionItems[slot].SetToMission(m);
            
            // Reset local pos x just in case animated it away
            Vector3 centeredPos = overlay.missionItems[slot].transform.localPosition;
            centeredPos.x = missionItemBasePosX;
            overlay.missionItems[slot].transform.localPosition = centeredPos;
        }
        
        if(animate)
        {
            // Animate stuff on
            float aniFactorRaw = 0;
            float aniSpeed = 1 / HIDE_DURATION;
            Vector3 buttonsFromPos = overlay.buttonsParent.localPosition;
            // The buttons start 200 units below their resting position and ease up to it together
            // with the missions scale.
            buttonsFromPos.y += BUTTONSPARENT_HIDE_OFFSETY;
            Vector3 buttonsToPos = overlay.buttonsParent.localPosition;
            
            while(aniFactorRaw < 1)
            {
                aniFactorRaw = Mathf.Clamp01(aniFactorRaw + aniSpeed * Time.deltaTime);
                float aniFactor = 0.5f + 0.5f * Mathf.Cos(Mathf.PI + aniFactorRaw * Mathf.PI);
                overlay.missionsParent.localScale = new Vector3(1, aniFactor, 1);
                overlay.buttonsParent.localPosition = Vector3.Lerp(buttonsFromPos, buttonsToPos, aniFactor);
                yield return null;
            }
            
            // Animate mission checkmarks and replace if among the completed ones
            for(int slot = 0; slot < MissionControl.SLOT_COUNT; slot++)
            {
                Mission m = PlayerData.instance.missions[slot];
                // Only non-null, complete missions are ticked and replaced, one slot after
                // another.
                if(m != null && m.complete)
                {
                    UISoundController.Play(UISoundController.Sound.LevelEndMissionTick);
                    yield return StartCoroutine(overlay.missionItems[slot].AnimateTickCoroutine(MISSIONS_TICK_ANI_SPEED));
                    
                    // Small wait
                    yield return new WaitForSeconds(MISSIONS_POST_TICK_WAIT);

                    // Animate it away and the next one in
                    UISoundController.Play(UISoundController.Sound.LevelEndMissionMove);
                    Transform itemTrans = overlay.missionItems[slot].transform;
                    Vector3 itemLocalPos = itemTrans.localPosition;
                    aniFactorRaw = 0;
                    while(aniFactorRaw < 1)
                    {
                        aniFactorRaw = Mathf.Clamp01(aniFactorRaw + MISSIONS_MOVE_ANI_SPEED * Time.deltaTime);
                        // SmoothStep eases the item 350 units to the left of its base X.
                        itemLocalPos.x = Mathf.SmoothStep(missionItemBasePosX, missionItemBasePosX - MISSIONS_ITEM_MOVE_AMOUNT, aniFactorRaw);
                        itemTrans.localPosition = itemLocalPos;
                        yield return null;
                    }

                    // Set new mission
                    PlayerData.instance.missions.NewMission(slot);
                    Mission newMission = PlayerData.instance.missions[slot];
                    overlay.missionItems[slot].SetToMission(newMission);
                    
                    // Animate it over from the right side
                    aniFactorRaw = 0;
                    while(aniFactorRaw < 1)
                    {
                        aniFactorRaw = Mathf.Clamp01(aniFactorRaw + MISSIONS_MOVE_ANI_SPEED * Time.deltaTime);
                        // The item slides from 350 units right of base back to base, ending
                        // centred.
                        itemLocalPos.x = Mathf.SmoothStep(missionItemBasePosX + MISSIONS_ITEM_MOVE_AMOUNT, missionItemBasePosX, aniFactorRaw);
                        itemTrans.localPosition = itemLocalPos;
                        yield return null;
                    }

                    yield return new WaitForSeconds(MISSIONS_POST_NEWMISSION_WAIT);
                }
            }
        }
        else
        {
            overlay.missionsParent.localScale = Vector3.one; // Set these vars directly
        }
    }

    /// <summary>
    /// Spins the transform about its Y axis every frame until stopStarCoinRotationCoroutine is set.
    /// The flag is cleared on entry.
    /// </summary>
    IEnumerator StarCoinRotation(Transform trans, float rotateSpeed)
    {
        stopStarCoinRotationCoroutine = false;
        while(!stopStarCoinRotationCoroutine)
        {
            trans.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            yield return null;
        }
    }

    /// <summary>
    /// Shows the gift glow and fades its _TintColor alpha from 1 to 0 at GIFTGLOW_FADESPEED, then
    /// deactivates it.
    /// </summary>
    IEnumerator AnimateGiftGlow()
    {
        threeD.glowGift.gameObject.active = true;
        Color color = Color.white;
        color.a = 1;
        
        while(color.a > 0)
        {
            color.a = Mathf.Clamp01(color.a - GIFTGLOW_FADESPEED * Time.deltaTime);
            threeD.glowGift.renderer.material.SetColor("_TintColor", color);
            
            yield return null;
        }
        
        threeD.glowGift.gameObject.active = false;
    }

    /// <summary>
    /// Counts down by deltaTime and yields each frame. A left mouse-up in any frame ends the wait
    /// at once.
    /// </summary>
    protected IEnumerator SkippableWait(float seconds)
    {
        while(seconds > 0)
        {
            seconds -= Time.deltaTime;
            if(Input.GetMouseButtonUp(0)) yield break;
            yield return null;
        }
    }

    IEnumerator SkippableWaitWithRotation(float seconds, Transform trans, float rotateSpeed)
    {
        // Hold still with small increase in speed for a wee bit, then increase rotation to the given speed
        float currentRotSpeed = 0;
        // The acceleration lets the object reach full speed after a quarter of the wait. For
        // example, 180 deg/s over 3 s gives 240 deg/s², which reaches 180 deg/s after 0.75 s.
        float rotSpeedChangeSpeed = rotateSpeed / (seconds * 0.25f);
        
        while(seconds > 0)
        {
            seconds -= Time.deltaTime;
            // A click ends the wait without resetting the rotation. The caller's hide step then
            // runs from the current angle.
            if(Input.GetMouseButtonUp(0)) yield break;
            currentRotSpeed = Mathf.MoveTowards(currentRotSpeed, rotateSpeed, rotSpeedChangeSpeed * Time.deltaTime);
            trans.Rotate(0, currentRotSpeed * Time.deltaTime, 0);
            yield return null;
        }
    }

    /// <summary>
    /// Moves t's local X linearly to toPosX over the given seconds. If syncUIOverlayObject is
    /// given, each frame it projects t from the UI 3D camera to screen space and back through the
    /// overlay camera. The overlay object follows horizontally, keeps its own Y, and uses its Z as
    /// the depth.
    /// </summary>
    protected IEnumerator Hide3DObject(Transform t, float toPosX, float seconds, Transform syncUIOverlayObject)
    {
        Vector3 localPos = t.localPosition;
        // With seconds equal to 0 the speed is infinite, the clamp gives 1, and the move completes
        // in one frame.
        float speed = 1f / seconds;
        
        float aniFactor = 0;
        float fromPosX = localPos.x;
        while(aniFactor < 1)
        {
            aniFactor = Mathf.Clamp01(aniFactor + speed * Time.deltaTime);
            localPos.x = Mathf.Lerp(fromPosX, toPosX, aniFactor);
            t.localPosition = localPos;
            
            // Sync overlay object with the 3D object, keeping its y position
            if(syncUIOverlayObject != null)
            {
                Vector3 screenPos = UIController.instance.cameraUI3D.WorldToScreenPoint(t.position);
                screenPos.z = syncUIOverlayObject.position.z;
                Vector3 worldPos = UIController.instance.cameraUIOverlay.ScreenToWorldPoint(screenPos);
                worldPos.y = syncUIOverlayObject.position.y;
                syncUIOverlayObject.position = worldPos;
            }
            yield return null;
        }
    }
    
    /// <summary>
    /// Public entry point. It starts RunSequence and returns at once, while the sequence runs over
    /// the following frames.
    /// </summary>
    public void RunLevelEndSequence(string header, LevelStatus levelResult, List<TrophyID> trophies, List<FrisbeeID> frisbees, List<LootTableID> giftLootTables, int stars, int starCoins, int unlockedBonusLevelWorldIndex, int unlockedBonusLevelLevelIndex)
    {
        StartCoroutine(RunSequence(header, levelResult, trophies, frisbees, giftLootTables, stars, starCoins, unlockedBonusLevelWorldIndex, unlockedBonusLevelLevelIndex));
    }
    
    /// <summary>
    /// Creates the trophy model and parents it to the stage at TROPHYOBJECT_OFFSET with scale 0.9.
    /// An Animation is added when missing, because RunSequence reads animation.clip from the
    /// result.
    /// </summary>
    Transform CreateTrophyObject(TrophyID trophyId)
    {
        GameObject trophyGO = TrophyData.CreateUITrophy(trophyId);
        if(trophyGO.animation == null) // Create animation on the fly
        {
            Animation ani = trophyGO.AddComponent<Animation>();
            // playAutomatically is off so the clip starts only when RunSequence calls Play.
            ani.playAutomatically = false;
            ani.AddClip(trophyShowAnimation, trophyShowAnimation.name);
            ani.clip = trophyShowAnimation;
        }
        Transform trophyTrans = trophyGO.transform;
        trophyTrans.parent = threeD.transform;
        trophyTrans.localPosition = TROPHYOBJECT_OFFSET;
        trophyTrans.localScale = Vector3.one * TROPHYOBJECT_SCALE;
        return trophyTrans;
    }
    
    /// <summary>
    /// Places a frisbee at the stage origin, tilted by its menu tilt on X and turned 180 on Y, at
    /// scale 2. The frisbee intro then reads this rotation as its target.
    /// </summary>
    GameObject CreateFrisbeeObject(FrisbeeID frisbeeId)
    {
        GameObject frisbeeGO = FrisbeeData.CreateFrisbeeForMenu(frisbeeId);
        Transform frisbeeTrans = frisbeeGO.transform;
        frisbeeTrans.parent = threeD.transform;
        frisbeeTrans.localPosition = Vector3.zero;
        frisbeeTrans.localRotation = Quaternion.Euler(FrisbeeData.GetFrisbeeMenuTilt(frisbeeId), 180, 0);
        frisbeeTrans.localScale = Vector3.one * FRISBEEOBJECT_SCALE;
        return frisbeeGO;
    }
    
    /// <summary>
    /// Places an upgrade model at the stage origin at unit scale.
    /// </summary>
    GameObject CreateUpgradeObject(Stat upgradeStat)
    {
        GameObject upgradeGO = UpgradeData.CreateUpgradeForMenu(upgradeStat);
        Transform upgradeTrans = upgradeGO.transform;
        upgradeTrans.parent = threeD.transform;
        upgradeTrans.localPosition = Vector3.zero;
        upgradeTrans.localScale = Vector3.one;
        return upgradeGO;
    }
    
    /// <summary>
    /// Loads the world menu model from Resources by directory plus model name, sets all its layers
    /// to MenuGui, and places it at WORLDOBJECT_OFFSET under the stage.
    /// </summary>
    GameObject CreateWorldObject(int world)
    {
        string worldModelName = GameData.GetWorldMenuModelName(world);
        Object modelResource = Resources.Load(GameData.WORLD_MENU_MODEL_DIR + worldModelName);
        GameObject worldGO = Instantiate(modelResource) as GameObject;
        Transform worldTrans = worldGO.transform;
        worldTrans.SetLayerRecursively(Layer.MenuGui);
        worldTrans.parent = threeD.transform;
        worldTrans.localPosition = WORLDOBJECT_OFFSET;
        worldTrans.localScale = Vector3.one;
        return worldGO;
    }

    /// <summary>
    /// Points the button's UIButtonMessage at this object and method name. If the component is
    /// missing, it logs an error and the button stays unwired.
    /// </summary>
    void SetupButtonCallback(GameObject go, string functionName)
    {
        UIButtonMessage message = go.GetComponent<UIButtonMessage>();
        if(message != null)
        {
            message.target = this.gameObject;
            message.functionName = functionName;
        }
        else
        {
            Debug.LogError("LevelEnd: No UIButtonMessage on " + go.name, this);
        }
    }
    
    // Buttons
    public void RestartButtonClicked()
    {
        // Passes false for both of RestartLevel's flags.
        GameController.instance.RestartLevel(false, false);
    }
    
    public void MainMenuButtonClicked()
    {
        GameController.instance.GotoMainMenu(GameController.GotoMainMenuScreen.LevelSelect);
    }

    public void StashButtonClicked()
    {
        // The stash button opens the main menu on the Upgrades screen.
        GameController.instance.GotoMainMenu(GameController.GotoMainMenuScreen.Upgrades);
    }

    public void NextOrSkipButtonClicked()
    {
        // There are three outcomes. An unlocked next level is played. A locked next level in a
        // Normal world opens the buy screen for level index + 1. In any other case the player goes
        // to world select.
        if(GameController.instance.HasNextLevelInWorld())
        {
            if(GameController.instance.HasUnlockedNextLevelInWorld()) // Go to next unlocked level
            {
                GameController.instance.GotoNextLevelInWorld();
            }
            else
            {
                if(GameData.GetWorldType(PlayerData.instance.currentWorldIndex) == GameData.WorldType.Normal)
                {
                    // Skip it and load next
                    // No need to ask player if they are sure they want to do this - they'll see a UnlockLevel 
                    // screen and can cancel there. The PlaySkippedLevel case will also set it as complete and 
                    // mark it as "Skipped" for stats, so it should be safe to do this.
                    UIController.instance.PushBuyLevelScreen(PlayerData.instance.currentWorldIndex, PlayerData.instance.currentLevelIndex+1, LevelUnlockScreen.SkipAction.PlaySkippedLevel);
                }
                else
                {
                    GameController.instance.GotoMainMenu(GameController.GotoMainMenuScreen.WorldSelect);
                }
            }
        }
        else // No next level in world - go to world select
        {
            GameController.instance.GotoMainMenu(GameController.GotoMainMenuScreen.WorldSelect);
        }
    }
    
    // Popups
    public void PopupButtonOkClicked()
    {
        // Read by ShowPopup's wait loop, which then slides the popup out.
        popupDidClickOk = true;
    }

    public void PopupButtonCancelClicked()
    {
        // Has the same effect as OK on the wait loop, but leaves popupDidClickOk false, so the
        // sequence carries on.
        popupDidClickCancel = true;
    }
}
