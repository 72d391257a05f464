/*
 * Turns on groups of fans one group at a time, in array order, each time a frisbee-layer object
 * enters this object's trigger, and runs a set of actions once the last group starts.
 * ResetLevelObject must run before any trigger, because it builds the per-fan component cache that
 * SetFansRunning reads; until then SetFansRunning only logs an error. Each reset stops every fan,
 * rewinds the sequence to the first group and runs the reset actions.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class FanActivator : LevelObject {
    [System.Serializable]
    public class FanGroup {
        public FrisbeePush[] fans = new FrisbeePush[0];
    }

    public FanGroup[] fanGroups = new FanGroup[0]; 

    public TriggerAction[] onResetActions = new TriggerAction[0];
    public TriggerAction[] onAllGroupsActivatedActions = new TriggerAction[0];

    /// <summary>
    /// Cached parts of one fan, switched together so the fan spins, emits particles, pushes and
    /// plays sound only while running.
    /// </summary>
    private struct FanComponents {
        private Rotater rotater;
        private ParticleSystem particleSystem;
        private Collider triggerCollider;
        private AudioSource audioSource;
        private Sound3DActivator sound3DActivator;

        public void SetFanRunning(bool running) {
            rotater.enabled = running;
            if (running) {
                particleSystem.Play();
            } else {
                particleSystem.Stop();
            }
            
            triggerCollider.enabled = running;
            
            // A playing clip is stopped explicitly when the fan turns off, before its source is
            // disabled.
            if (!running && audioSource.isPlaying) {
                audioSource.Stop();
            }
            audioSource.enabled = running;
            sound3DActivator.enabled = running;
        }

        /// <summary>
        /// The collider is taken from the fan's own object, while the other parts may sit on the
        /// fan or any child.
        /// </summary>
        public static FanComponents GetComponentsForFan(GameObject fan) {
            return new FanComponents() {
                rotater = fan.GetComponentInChildren<Rotater>(),
                particleSystem = fan.GetComponentInChildren<ParticleSystem>(),
                triggerCollider = fan.GetComponent<Collider>(),
                audioSource = fan.GetComponentInChildren<AudioSource>(),
                sound3DActivator = fan.GetComponentInChildren<Sound3DActivator>()
            };
        }

    }

    /// <summary>
    /// Indexed as [group][fan], matching fanGroups; stays null until the first ResetLevelObject.
    /// </summary>
    private FanComponents[][] fanComponents;

    private void SetFansRunning(int groupIndex, bool running) {
        if (fanComponents != null) {
            for (int i=0; i<fanComponents[groupIndex].Length; i++) {
                fanComponents[groupIndex][i].SetFanRunning(running);
            }
        } else {
            Debug.LogError("FanActivator: Not initialized yet", this);
        }
    }

    private int nextGroupToActivate = 0;
    
    void OnTriggerEnter(Collider other) {
        // Only objects on the frisbee layer advance the sequence.
        if (other.gameObject.layer == Globals.LAYER_FRISBEE) {
            // Once every group is running, further triggers do nothing, so the completion actions
            // fire only once per reset.
            if (nextGroupToActivate < fanGroups.Length) {
                SetFansRunning(nextGroupToActivate, true); // activates all fans in this group
                nextGroupToActivate++;
                if (nextGroupToActivate == fanGroups.Length) {
                    foreach (TriggerAction action in onAllGroupsActivatedActions) {
                        action.PerformAction(this);
                    }
                }
            }
        }
    }

    void OnDrawGizmosSelected() {
        for (int i=0; i<fanGroups.Length; i++) {
            // Lines shade from white for the first group to black for the last, so with three
            // groups the factors are 0, 0.5 and 1; a single group uses 0 to avoid dividing by
            // zero.
            Gizmos.color = Color.Lerp(Color.white, Color.black, fanGroups.Length > 1 ? i/(float)(fanGroups.Length-1) : 0f);
            int groupCnt = fanGroups[i].fans.Length;
            for (int j=0; j<groupCnt; j++) {
                Gizmos.DrawLine(transform.position, fanGroups[i].fans[j].transform.position);
            }
        }
    }

    public override void ResetLevelObject() {
        if (fanComponents == null) {
            // The cache is built only once, so changes to fanGroups after the first reset are not
            // picked up.
            fanComponents = new FanComponents[fanGroups.Length][];
            for (int i = 0; i < fanGroups.Length; i++) {
                int groupCnt = fanGroups[i].fans.Length;
                fanComponents[i] = new FanComponents[groupCnt];
                for (int j = 0; j < groupCnt; j++) {
                    GameObject fan = fanGroups[i].fans[j].gameObject;
                    fanComponents[i][j] = FanComponents.GetComponentsForFan(fan);
                }
            }
        }

        for (int i=0; i<fanGroups.Length; i++) {
            SetFansRunning(i, false);
        }

        nextGroupToActivate = 0;
        foreach (TriggerAction action in onResetActions) {
            action.PerformAction(this);
        }
    }
}
