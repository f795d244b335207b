using UnityEngine;

// Use to notify others which objects are entering the trigger of this GameObject.
// usually attach to a close door, or to a switch button

/// <summary>
/// Tracks one occupant of this trigger. Only the main character, or a "lamp_guards" guard in the
/// open_switch state, is ever recorded; every other collider is ignored.
/// </summary>
public class CollisionStateNotification : MonoBehaviour {
    GamePlayManager gm;
    public bool WhoChanged = false;

    // For making sure both you and the object are playing
    // E.g Gadgets placed before game start
    public bool NotInGame;
    public Transform MainCharacter;

    // set if anything is occupying the area
    private WhoInsideCollision whoIsInside = WhoInsideCollision.None;
    private WhoInsideCollision oldWho = WhoInsideCollision.None;
    private Transform who;

	void Start () {
        // When NotInGame is set, gm stays null and the MainCharacter field set in the inspector is
        // compared instead.
        if (!NotInGame)
            gm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
	}

    public WhoInsideCollision GetWhoIsInside() { return whoIsInside; }
    public Transform GetWho() { return who; }

    /// <summary>
    /// WhoChanged is true for a single Update after whoIsInside differs from the last seen value,
    /// so readers must poll it every frame.
    /// </summary>
    void WhoIsChanged() {
        if( oldWho != whoIsInside) {
            oldWho = whoIsInside;
            WhoChanged = true;
        }
        else
            WhoChanged = false;
    }

    /// <summary>
    /// Runs on both enter and stay, so the occupant is set again every physics step. The guard
    /// check comes last, so a switching guard overrides the main character when both are inside.
    /// </summary>
    void AssignWho(Collider self) {
        if (!NotInGame) {
            if (self.transform == gm.MainCharacter) {
                whoIsInside = WhoInsideCollision.MainCharacter;
                who = self.transform;
            }
        } else {
            if( self.transform == MainCharacter) {
                whoIsInside = WhoInsideCollision.MainCharacter;
                who = self.transform;
            }
        }

        // if the enemy is openning the light switch, true
        if ( self.transform.tag == "lamp_guards" && 
            self.transform.GetComponent<GuardAIManager>().GState == GuardStates.open_switch) {
            whoIsInside = WhoInsideCollision.Enemy;
            who = self.transform;
        }
    }

    void OnTriggerEnter(Collider self) {
        AssignWho(self);
    }

    void OnTriggerStay(Collider self) {
        AssignWho(self);        
    }

    /// <summary>
    /// Clears only when the leaving collider matches the kind currently recorded; anything else
    /// leaving keeps the state.
    /// </summary>
    void OnTriggerExit(Collider self) {
        // Light stuff
        if (whoIsInside == WhoInsideCollision.Enemy) {
            if (self.transform.tag == "lamp_guards") {
                whoIsInside = WhoInsideCollision.None;
                who = null;
            }
        } else if (whoIsInside == WhoInsideCollision.MainCharacter) {
            if (!NotInGame) {
                if (self.transform == gm.MainCharacter) {
                    whoIsInside = WhoInsideCollision.None;
                    who = null;
                }
            } else {
                if (self.transform == MainCharacter) {
                    whoIsInside = WhoInsideCollision.None;
                    who = null;
                }
            }
        }
    }


    void Update() {
        WhoIsChanged();
    }
}
