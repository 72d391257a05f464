/*
 * Places and turns the camera that follows a frisbee, and flies it along scene paths for the
 * level-complete and main menu views. After InitForLevelStart, each CustomFixedUpdate call either
 * trails the flying frisbee or eases toward the framing chosen by FrisbeeDidCrash. The
 * level-complete flight, main menu flight and world intro run as coroutines. The two flights share
 * the runningLevelCompleteFlight and runningMainMenuFlight flags: starting one mode clears the
 * other's flag, which ends that coroutine's loop on its next frame. The world intro plays the
 * Animation clips in name order, fading the screen in and out.
 */
using UnityEngine;
using System.Collections;

public class FrisbeeCam : MonoBehaviour {
    /// <summary>
    /// Intro fades are measured against each clip's own playback time, in seconds; the world name
    /// appears once the last clip passes 30% of its length.
    /// </summary>
    private const float INTRO_FADEOUT_DURATION = 0.2f;
    private const float INTRO_FADEIN_DURATION = 1.5f;
    private const float INTRO_ANI_NORMTIME_FOR_WORLDNAME = 0.3f;

    private const float LEVELCOMPELTE_FADEOUT_DURATION = 0.4f;
    private const float LEVELCOMPELTE_FADEIN_DURATION = 0.4f;

    private const float LEVELCOMPLETE_CAMERA_SPEED = 8f;

    private const float MAINMENU_FLIGHT_CAMERA_SPEED = 8f;
    /// <summary>
    /// Speeds are in path units per second. From standstill the camera reaches 8 in 0.2 s (40 per
    /// second squared), and it takes 1 s to stop (8 per second squared).
    /// </summary>
    private const float MAINMENU_FLIGHT_CAMERA_ACCELERATION = 40;
    private const float MAINMENU_FLIGHT_CAMERA_DECELERATION = 8;
    
    private static readonly Color INTRO_FADE_COLOR = Color.black;
    private static readonly Color LEVELCOMPLETE_FADE_COLOR = Color.black;

    /// <summary>
    /// These offsets are in the frisbee's local space (applied through TransformDirection), so the
    /// camera stays behind and above the frisbee whichever way it faces.
    /// </summary>
    private static readonly Vector3 DIST_TO_FRISBEE_INITIAL = new Vector3(0, 0.26f, -0.86f);
    private static readonly Vector3 DIST_TO_FRISBEE = new Vector3(0, 0.2f, -0.4f);
    private static readonly Vector3 DIST_TO_FRISBEE_LOCKEDFLIGHT = new Vector3(0, 0.1f, -1);

    private const float CRASHED_SMOOTHDAMP_TIME = 0.7f;
    /// <summary>
    /// The crash offsets are also local to the frisbee at the moment of the crash.
    /// </summary>
    private static readonly Vector3 CRASHED_OFFSET = new Vector3(0, 5f, -4f);
    private static readonly Vector3 CRASHED_WATER_OFFSET = new Vector3(0, 1f, -4f);
    private static readonly Vector3 CRASHED_LAVA_OFFSET = new Vector3(0, 1f, -4f);
    private static readonly Vector3 CRASHED_ATTRACTOR_OFFSET = new Vector3(0, 3f, -3f);
    private const float CRASHED_ROTATION_LERP_SPEED = 2f;

    private const float ROTATION_LERP_SPEED = 10f;
    private const float OFFSET_LERP_SPEED = 2f;
    private const float POS_TO_TARGET_SMOOTH_TIME = 0.07f;
    
    /// <summary>
    /// At 0.5 per second, lockedFlightFactor needs 2 s to go from 0 to 1 or back.
    /// </summary>
    private const float LOCKED_FLIGHT_FACTOR_SPEED = 0.5f;
    
    private static readonly string[] FRISBEE_VICTORY_GOLD_PATHS = new string[] {
        "paths/frisbee_gold01",
        "paths/frisbee_gold02",
        "paths/frisbee_gold03"
    };
    
    private static readonly string[] FRISBEE_VICTORY_SILVER_PATHS = new string[] {
        "paths/frisbee_silver01",
        "paths/frisbee_silver02",
        "paths/frisbee_silver03"
    };
    
    private static readonly string[] FRISBEE_VICTORY_BRONZE_PATHS = new string[] {
        "paths/frisbee_bronze01",
        "paths/frisbee_bronze02",
        "paths/frisbee_bronze03"
    };

    /// <summary>
    /// SmoothDamp velocity, shared by the follow and crash branches; a WorldBoundary crash reads it
    /// to project where the camera was heading.
    /// </summary>
    private Vector3 velocity = Vector3.zero;
    private Vector3 offset = Vector3.zero;
    /// <summary>
    /// Blend from 0 (smoothed rotation) to 1 (rotation locked to the target), raised while the
    /// frisbee flies on a locked path.
    /// </summary>
    private float lockedFlightFactor = 0;
    private Frisbee frisbee;
    private Transform frisbeeTransform;
    private bool crashTargetPosIsSet;
    private Vector3 crashFrisbeePos;
    private Vector3 crashCameraTargetPos;
    private bool runningMainMenuFlight;
    private bool runningLevelCompleteFlight;
    private Path frisbeeVictoryPath;
    private LevelStatus frisbeeVictoryPathMedal;
    /// <summary>
    /// Index into the medal's path array; it stays -1 until the first victory path is chosen.
    /// </summary>
    private int frisbeeVictoryPathIndex = -1;
    private float mainMenuFlightCurrentSpeed;

    private bool _mainMenuFlightPaused;
    public bool mainMenuFlightPaused {
        get { return _mainMenuFlightPaused; }
        set { _mainMenuFlightPaused = value; }
    }

    private Transform _transformCached;
    public Transform transformCached {
        get {
            if(_transformCached == null) {
                _transformCached = transform;
            }
            return _transformCached;
        }
    }
    
    private Animation _animationCached;
    private Animation animationCached {
        get {
            if(_animationCached == null) {
                _animationCached = animation;
            }
            return _animationCached;
        }
    }

    /// <summary>
    /// Does nothing until InitForLevelStart has assigned a frisbee.
    /// </summary>
    public void CustomFixedUpdate() {
        if (frisbee != null) {
            UpdatePosAndRot(false);
        }
    }

    /// <summary>
    /// Clears crash, velocity and blend state so nothing carries over from a previous level.
    /// UpdatePosAndRot(true) then snaps the camera to the wider initial offset, from which the
    /// later lerp pulls it toward DIST_TO_FRISBEE.
    /// </summary>
    public void InitForLevelStart(Frisbee frisbee) {
        this.frisbee = frisbee;
        frisbeeTransform = frisbee.transform;
        crashTargetPosIsSet = false;
        velocity = Vector3.zero;
        offset = DIST_TO_FRISBEE;
        lockedFlightFactor = 0;
        runningMainMenuFlight = false;
        runningLevelCompleteFlight = false;
        UIController.instance.screenFader.FadeToClear(Globals.DEFAULT_FADE_DURATION, true);
        UpdatePosAndRot(true);
    }

    /// <summary>
    /// Clearing the main menu flag makes that coroutine's loop exit on its next frame.
    /// </summary>
    public void StartLevelCompleteFlight(LevelStatus levelResult) {
        runningMainMenuFlight = false;
        StartCoroutine(LevelCompleteFlightCoroutine(levelResult));
    }

    private IEnumerator LevelCompleteFlightCoroutine(LevelStatus levelResult) {
        // A second start while this flight runs does nothing. The flag is also the loop condition,
        // so StartMainMenuFlight or StartWorldIntro ends the flight by clearing it.
        if (!runningLevelCompleteFlight) {
            runningLevelCompleteFlight = true;
            
            Path camPath = SceneController.instance.GetLevelCompleteCameraPath();
            if (camPath != null) {
                UIController.instance.screenFader.FadeToColor(LEVELCOMPLETE_FADE_COLOR, LEVELCOMPELTE_FADEOUT_DURATION, true);
                // Waits until the screen is fully black, so the jump onto the path is hidden.
                while (UIController.instance.screenFader.isFading) {
                    yield return null;
                }

                Vector3 pathPos;
                float pathPosT;
                // Snaps to the nearest point on the path. pathPosT is the position along the path
                // and is used to pick the look-at point.
                camPath.TryGetClosestPoint(transformCached.position, float.PositiveInfinity, out pathPos, out pathPosT);
                transformCached.position = pathPos;
                
                UIController.instance.screenFader.FadeToClear(LEVELCOMPELTE_FADEIN_DURATION, true);

                RefreshFrisbeeVictoryPath(levelResult);
                if (frisbeeVictoryPath != null) {
                    frisbee.StartVictoryFlight(frisbeeVictoryPath);
                } else {
                    frisbee.Hide();
                }
                bool reverse_notUsed = false;
                // With WrapMode.Clamp the camera stops at the path's end, but the loop keeps
                // running and keeps aiming until another mode clears the flag.
                while (runningLevelCompleteFlight) {
                    bool endReached_notUsed;
                    camPath.MoveAlong(ref pathPos, ref pathPosT, ref reverse_notUsed, LEVELCOMPLETE_CAMERA_SPEED * Time.deltaTime, WrapMode.Clamp, out endReached_notUsed);
                    transform.position = pathPos;
                    Vector3 lookAt = SceneController.instance.GetLevelCompleteCameraLookAtPos(pathPosT);
                    transform.LookAt(lookAt);
                    yield return null;
                }
            }
        }
    }

    public void StartMainMenuFlight() {
        runningLevelCompleteFlight = false;
        mainMenuFlightPaused = false;
        StartCoroutine(MainMenuFlightCoroutine());
    }

    private IEnumerator MainMenuFlightCoroutine() {
        if (!runningMainMenuFlight) {
            runningMainMenuFlight = true;
            
            Path camPath = SceneController.instance.GetLevelCompleteCameraPath();
            if (camPath != null) {
                Vector3 pathPos;
                float pathPosT;
                camPath.TryGetClosestPoint(transformCached.position, float.PositiveInfinity, out pathPos, out pathPosT);
                transformCached.position = pathPos;
                
                UIController.instance.screenFader.FadeToClear(LEVELCOMPELTE_FADEIN_DURATION, true);

                bool reverse_notUsed = false;
                while (runningMainMenuFlight) {
                    // mainMenuFlightCurrentSpeed is a field that is not reset, so a restarted
                    // flight continues from the last speed. When paused at 8 it drops by 8 per
                    // second and stops after 1 s; when unpaused from 0 it reaches 8 after 0.2 s.
                    if (mainMenuFlightPaused && mainMenuFlightCurrentSpeed > 0) {
                        mainMenuFlightCurrentSpeed = Mathf.Clamp(mainMenuFlightCurrentSpeed - MAINMENU_FLIGHT_CAMERA_DECELERATION * Time.deltaTime, 0, MAINMENU_FLIGHT_CAMERA_SPEED);
                    } else if (!mainMenuFlightPaused && mainMenuFlightCurrentSpeed < MAINMENU_FLIGHT_CAMERA_SPEED) {
                        mainMenuFlightCurrentSpeed = Mathf.Clamp(mainMenuFlightCurrentSpeed + MAINMENU_FLIGHT_CAMERA_ACCELERATION * Time.deltaTime, 0, MAINMENU_FLIGHT_CAMERA_SPEED);
                    }
                    if (mainMenuFlightCurrentSpeed > 0) {
                        bool endReached_notUsed;
                        camPath.MoveAlong(ref pathPos, ref pathPosT, ref reverse_notUsed, mainMenuFlightCurrentSpeed * Time.deltaTime, WrapMode.Clamp, out endReached_notUsed);
                        transform.position = pathPos;
                        Vector3 lookAt = SceneController.instance.GetLevelCompleteCameraLookAtPos(pathPosT);
                        transform.LookAt(lookAt);
                    }
                    yield return null;
                }
            }
        }
    }
    
    /// <summary>
    /// Any result other than gold or silver uses the bronze paths.
    /// </summary>
    private void RefreshFrisbeeVictoryPath(LevelStatus levelResult) {
        string[] pathNames = null;
        if (levelResult == LevelStatus.CompletedGold) {
            pathNames = FRISBEE_VICTORY_GOLD_PATHS;
        } else if (levelResult == LevelStatus.CompletedSilver) {
            pathNames = FRISBEE_VICTORY_SILVER_PATHS;
        } else {
            pathNames = FRISBEE_VICTORY_BRONZE_PATHS;
        }
        
        if (frisbeeVictoryPath != null) {
            // An existing path is kept only when the medal is unchanged and the array has one
            // entry. With three entries it is always replaced, so a new one is picked.
            if (frisbeeVictoryPathMedal != levelResult || pathNames.Length != 1) {
                Destroy(frisbeeVictoryPath.gameObject);
                frisbeeVictoryPath = null;
            }
        }
        
        if (frisbeeVictoryPath == null && pathNames != null) {
            // For a repeated medal, adds 1 or 2 (Random.Range with an int maximum excludes that
            // maximum) and wraps, so the same path never plays twice in a row. Example: index 2
            // plus 2 gives 4, which wraps to 1.
            if (frisbeeVictoryPathMedal == levelResult) {
                frisbeeVictoryPathIndex += Random.Range(1, pathNames.Length);
                if (frisbeeVictoryPathIndex >= pathNames.Length) {
                    frisbeeVictoryPathIndex -= pathNames.Length;
                }
            } else {
                frisbeeVictoryPathMedal = levelResult;
                frisbeeVictoryPathIndex = Random.Range(0, pathNames.Length);
            }
            frisbeeVictoryPath = SceneController.LoadAndInstantiatePrefab<Path>(pathNames[frisbeeVictoryPathIndex]);
            // The path is parented to the camera with a reset local transform, so the victory
            // flight is laid out around where the camera sits.
            TransformUtility.AddAndResetChild(transformCached, frisbeeVictoryPath.transformCached);
        }
    }

    public bool HasWorldIntro() {
        return animationCached != null && animationCached.GetClipCount() > 0;
    }

    public void StartWorldIntro() {
        runningMainMenuFlight = false;
        runningLevelCompleteFlight = false;
        StartCoroutine(WorldIntroCoroutine());
    }

    private static int AniStateCompareByName(AnimationState s1, AnimationState s2) {
        return s1.name.CompareTo(s2.name);
    }

    private IEnumerator WorldIntroCoroutine() {
        // Clips are collected and sorted by name so that they play in alphabetical order.
        AnimationState[] aniStates = new AnimationState[animationCached.GetClipCount()];
        int aniStateIndex = 0;
        foreach(AnimationState aniState in animationCached) {
            aniStates[aniStateIndex++] = aniState;
        }
        System.Array.Sort(aniStates, AniStateCompareByName);

        WorldIntroScreen worldIntroScreen = UIController.instance.PushScreen("worldintro") as WorldIntroScreen;
        bool skip = false;
        bool hasShownWorldName = false;
        for (int i = 0; i < aniStates.Length; ++i) {
            AnimationState aniState = aniStates[i];
            // ClampForever holds the last frame instead of looping. Time 0 and weight 1 restart
            // the clip fully.
            aniState.wrapMode = WrapMode.ClampForever;
            aniState.time = 0;
            aniState.weight = 1;
            aniState.enabled = true;
            float skipAniTime = 0;
            do {
                // Only the first mouse release counts. The clip time at that moment is where the
                // skip fade-out starts.
                if (!skip && Input.GetMouseButtonUp(0)) {
                    skip = true;
                    skipAniTime = aniState.time;
                }
                if (i == aniStates.Length - 1 && !hasShownWorldName && aniState.normalizedTime > INTRO_ANI_NORMTIME_FOR_WORLDNAME) {
                    hasShownWorldName = true;
                    worldIntroScreen.ShowWorldName(GameController.instance.GetCurrentWorldName());
                }
                float fadeFactor;
                // The end window comes first: when length is 5, time 4.9 gives InverseLerp(4.8, 5,
                // 4.9) = 0.5. Within the first 1.5 s the factor falls from 1 at time 0 to 0,
                // fading in. A skip darkens the screen over 0.2 s from the skip time.
                if (aniState.time >= aniState.length - INTRO_FADEOUT_DURATION) {
                    fadeFactor = Mathf.InverseLerp(aniState.length - INTRO_FADEOUT_DURATION, aniState.length, aniState.time);
                } else if (aniState.time <= INTRO_FADEIN_DURATION) {
                    fadeFactor = Mathf.InverseLerp(INTRO_FADEIN_DURATION, 0, aniState.time);
                } else if (skip) {
                    fadeFactor = Mathf.InverseLerp(skipAniTime, skipAniTime + INTRO_FADEOUT_DURATION, aniState.time);
                } else {
                    fadeFactor = 0;
                }
                // A zero duration sets the fader colour at once, so the fade is driven entirely by
                // this per-frame factor.
                UIController.instance.screenFader.FadeToColor(Color.Lerp(Color.clear, INTRO_FADE_COLOR, fadeFactor), 0, true);
                yield return null;
                // Once a skip has reached full black, this leaves the current clip, and the check
                // after the loop leaves the remaining clips too.
                if (skip && fadeFactor >= 1) {
                    break;
                }
            } while (aniState.normalizedTime < 1);
            aniState.enabled = false;
            if (skip) {
                break;
            }
        }
        UIController.instance.PopScreen();
        GameController.instance.WorldIntroDone();
    }

    public void FrisbeeDidCrash(Frisbee.CrashType crashType) {
        crashTargetPosIsSet = true;
        crashFrisbeePos = frisbeeTransform.position;
        if (crashType == Frisbee.CrashType.WorldBoundary) {
            // A boundary crash keeps the current velocity and aims one velocity-second ahead, so
            // the camera coasts onward. The other crash types zero velocity and settle at an
            // offset behind the frisbee.
            crashCameraTargetPos = transformCached.position + velocity;
        } else if (crashType == Frisbee.CrashType.Water) {
            velocity = Vector3.zero;
            crashCameraTargetPos = crashFrisbeePos + frisbeeTransform.TransformDirection(CRASHED_WATER_OFFSET);
        } else if (crashType == Frisbee.CrashType.Lava) {
            velocity = Vector3.zero;
            crashCameraTargetPos = crashFrisbeePos + frisbeeTransform.TransformDirection(CRASHED_LAVA_OFFSET);
        } else if (crashType == Frisbee.CrashType.Attractor) {
            velocity = Vector3.zero;
            crashCameraTargetPos = crashFrisbeePos + frisbeeTransform.TransformDirection(CRASHED_ATTRACTOR_OFFSET);
        } else {
            velocity = Vector3.zero;
            crashCameraTargetPos = crashFrisbeePos + frisbeeTransform.TransformDirection(CRASHED_OFFSET);
        }

        RaycastHit raycast;
        Vector3 vectorToTarget = crashCameraTargetPos - transformCached.position;
        float distance = vectorToTarget.magnitude;
        Vector3 directionToTarget = vectorToTarget / distance;
        // If geometry lies between the camera and the target, the target is pulled in to 90% of
        // the hit distance. Example: a hit at 10 units puts the target at 9.
        if (Physics.Raycast(transformCached.position, directionToTarget, out raycast, distance, Globals.FRISBEE_CRASH_LAYERMASK)) {
            crashCameraTargetPos = transformCached.position + directionToTarget * (raycast.distance * 0.9f);
        }
    }
    
    private void UpdatePosAndRot(bool init) {
        if (init || frisbee.isFlying) {
            if (init) {
                offset = DIST_TO_FRISBEE_INITIAL;
            } else {
                Vector3 targetOffset = frisbee.isFlyingOnLockedPath ? DIST_TO_FRISBEE_LOCKEDFLIGHT : DIST_TO_FRISBEE;
                // The blend factor is 2 × deltaTime; at a step of 0.02 s the offset closes 4% of
                // the remaining gap per call.
                offset = Vector3.Lerp(offset, targetOffset, OFFSET_LERP_SPEED * Time.deltaTime);
            }
            
            Vector3 targetPos = frisbeeTransform.position + frisbeeTransform.TransformDirection(offset);
            if (init) {
                transformCached.position = targetPos;
            } else {
                transformCached.position = Vector3.SmoothDamp(transformCached.position, targetPos, ref velocity, POS_TO_TARGET_SMOOTH_TIME);
            }
            
            // Passing the frisbee's up vector makes the camera roll with the frisbee. The crash
            // branch below uses world up instead.
            Quaternion targetRotation = Quaternion.LookRotation(frisbeeTransform.position - transformCached.position, frisbeeTransform.up);
            if (init) {
                transformCached.rotation = targetRotation;
            } else {
                if (frisbee.isFlyingOnLockedPath) {
                    if (lockedFlightFactor < 1) {
                        lockedFlightFactor = Mathf.Clamp01(lockedFlightFactor + LOCKED_FLIGHT_FACTOR_SPEED * Time.deltaTime);
                    }
                } else {
                    if (lockedFlightFactor > 0) {
                        lockedFlightFactor = Mathf.Clamp01(lockedFlightFactor - LOCKED_FLIGHT_FACTOR_SPEED * Time.deltaTime);
                    }
                }
                if (lockedFlightFactor < 1) {
                    // The per-step fraction blends from ROTATION_LERP_SPEED × deltaTime (0.2 at
                    // 0.02 s) toward 1 as lockedFlightFactor rises. At exactly 1 the rotation
                    // snaps to the target.
                    float rotationLerpSpeed = Mathf.Lerp(ROTATION_LERP_SPEED * Time.deltaTime, 1, lockedFlightFactor);
                    transformCached.rotation = Quaternion.Lerp(transformCached.rotation, targetRotation, rotationLerpSpeed);
                } else {
                    transformCached.rotation = targetRotation;
                }
            }
        } else if (crashTargetPosIsSet) {
            // Runs only after FrisbeeDidCrash, once the frisbee is no longer flying, and eases the
            // camera to the crash target over roughly 0.7 s.
            transformCached.position = Vector3.SmoothDamp(transformCached.position, crashCameraTargetPos, ref velocity, CRASHED_SMOOTHDAMP_TIME);
            Quaternion targetRotation = Quaternion.LookRotation(frisbeeTransform.position - transformCached.position);
            transformCached.rotation = Quaternion.Lerp(transformCached.rotation, targetRotation, CRASHED_ROTATION_LERP_SPEED * Time.deltaTime);
        }
    }
}
