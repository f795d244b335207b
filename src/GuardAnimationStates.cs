/*
 * Drives a guard's legacy Animation component from a small state enum. Each state becomes a
 * crossfade to a full-body clip, sometimes with an upper-body clip blended on top. Other scripts
 * either call ChangeAnimStates directly or write AnimState, which Update notices by comparing it
 * with the last state applied. Pausing freezes playback and holds back state changes until resume.
 */
using UnityEngine;

public class GuardAnimationStates : MonoBehaviour {
    public enum States { none, coughing, hitting, stand, static_patrol, walking, running, pursuing, walking_patrol}
	public States AnimState;
    public Transform Spine;

	protected bool paused = false;
    private States oldState;
    private States pauseState;
	// Use this for initialization
	void Start () {
        // Overlay clips sit on layers above the default layer 0 used by the unset clips, so on
        // bones both animate the overlay wins.
        animation["static_patrol"].layer = 5;
        animation["coughing"].layer = 6;
        animation["hitting"].layer = 7;
        animation["raise_hand"].layer = 8;

        // Limiting each overlay to the Spine bone and its children lets the legs keep following
        // the walking or running clip underneath.
        animation["static_patrol"].AddMixingTransform(Spine);
        animation["hitting"].AddMixingTransform(Spine);
        animation["raise_hand"].AddMixingTransform(Spine);
        animation["coughing"].AddMixingTransform(Spine);
	}

    void OnPauseGame () {
        paused = true;
        // Zeroing each clip's speed holds the current pose without stopping the clips, so resume
        // continues from the same frame.
        foreach (AnimationState state in animation){
            state.speed = 0.0f;
        }
    } 
    
    void OnResumeGame () {
        foreach (AnimationState state in animation){
            state.speed = 1.0f;
        }
        paused = false;
    }

    bool StateChanged(States state) {
        bool changed = false;

        if (state != oldState) {
            changed = true;
        } else {
            changed = false;
        }

        return changed;
    }
    
    public void ChangeAnimStates(States state){
        switch(state){
            case States.stand:
            animation.CrossFade("stand", 0.5f, PlayMode.StopAll);
            break;

            case States.static_patrol:
            animation.CrossFade("stand", 0.5f, PlayMode.StopAll);
            animation.Blend("static_patrol", 0.5f);
            break;

            case States.running:
            animation.CrossFade("running", 0.2f, PlayMode.StopAll);
            break;

            case States.walking:
            animation.CrossFade("walking", 0.5f, PlayMode.StopAll);
            break;

            case States.walking_patrol:
            animation.CrossFade("walking", 0.5f, PlayMode.StopAll);
            animation.Blend("static_patrol", 0.65f);
            break;
            
            case States.coughing:
            animation.CrossFade("walking", 0.5f, PlayMode.StopAll);
            // With no play mode given, only clips on the coughing clip's own layer stop, so the
            // walking base keeps playing under it.
            animation.CrossFade("coughing", 0.2f);
            break;
            
            case States.hitting:
            animation.CrossFade("running", 0.2f, PlayMode.StopAll);
            animation.Blend("hitting");
            break;

            case States.pursuing:
            animation.CrossFade("running", 0.2f, PlayMode.StopAll);
            animation.Blend("raise_hand");
            break;
        }

        // Recording both makes the next Update see no change; none has no case, so it only records
        // the state.
        AnimState = state;
        oldState = state;
    }
        	
	// Update is called once per frame
	void Update () {
        // A state written while paused is kept: oldState still differs, so it plays on the first
        // unpaused frame.
        if (StateChanged(AnimState) && (paused == false)) {
            ChangeAnimStates(AnimState);
        }
	}
}
