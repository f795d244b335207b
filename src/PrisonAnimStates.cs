/*
 * Plays a prisoner's idle or sneaking clip, switching whenever the public AnimState differs from
 * the state last applied.
 */
using UnityEngine;

public class PrisonAnimStates : MonoBehaviour {

	public enum States { stand, running}
	public States AnimState;
	private States oldState;

	// Use this for initialization
	void Start () {
	
	}

    bool StateChanged(States state) {
        bool changed;
        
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
            animation.CrossFade("idle", 0.5f);
            break;

            case States.running:
            animation.CrossFade("sneaking", 0.5f);
            break;
        }
        // Only oldState is recorded, so a direct call with a state other than AnimState is
        // replaced on the next Update by AnimState's clip.
        oldState = state;
    }
    
    void Update () {
        if (StateChanged(AnimState)) {
            ChangeAnimStates(AnimState);
	    }    
    }
}
