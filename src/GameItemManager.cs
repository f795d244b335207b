/*
 * Keeps the player's item counts and drives each item button's number label, cooldown fill and
 * hint tweens. Start finds the UI objects by name, sets a zero count for every GameItems value,
 * removes mic pickups already taken this stage and refreshes the labels. UseItem starts a
 * coroutine that fills the button sprite over the item's cooldown and keeps justFart set during a
 * fart cooldown. Update dispatches on the shared GamePlayManager.IngState, and the OpenDoor state
 * ends once CloseUnlockingProcess sets unlocking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameItemManager : MonoBehaviour {

    /// <summary>
    /// Cooldowns in seconds, returned by GetItemCD; items outside key, fart and throw_stuff get 0.
    /// </summary>
    private float keyUICDTIme = 2.0f;
    private float fartUICDTIme = 4.0f;
    private float throwUICDTIme = 4.0f;
    /// <summary>
    /// Filled in Start; reading a count before Start throws KeyNotFoundException because the
    /// dictionary begins empty.
    /// </summary>
    public Dictionary<GameItems, int> ItemCollection = new Dictionary<GameItems, int>();
    public int AidBoxHp = 8;
    public GameObject[] Mic_Shred;


    public Transform CurrentDoor;
    Transform key_UI;
    Transform fart_UI;
    Transform throw_UI;
    Transform mic_lock_UI;
    Transform mic_UI;
    bool justFart = false;
    bool unlocking;
    GameItems currentItem;
    GamePlayManager gm;
    int maxhp;
    public bool DisableFart;
    public bool Tutorial;

    void Start() {
        gm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
        key_UI = GameObject.Find("key_item").transform;
        fart_UI = GameObject.Find("fart_item").transform;
        throw_UI = GameObject.Find("throw_item").transform;
        mic_lock_UI = GameObject.Find("mic_lock").transform;
        mic_UI = GameObject.Find("mic_item").transform;
        maxhp = gm.MaxHp;
        // The first GetStageMicNum entries of Mic_Shred are destroyed; nothing is removed when
        // that count is 0 or larger than the array.
        if (gm.GetStageMicNum() != 0 && gm.GetStageMicNum() <= Mic_Shred.Length) {
            for (int i = 0; i < gm.GetStageMicNum(); i++) {
                Destroy(Mic_Shred[i].gameObject);
            }
        }
        if (DisableFart) {
            fart_UI.GetComponent<UIButton>().isEnabled = false;
        }

        // Casting 0..n-1 to GameItems assumes the enum values run contiguously from 0.
        for (int i = 0; i < System.Enum.GetNames(typeof(GameItems)).Length; i++) {
            ItemCollection.Add((GameItems)i, 0);
        }

        for (int i = 0; i < System.Enum.GetNames(typeof(GameItems)).Length; i++) {
            UpdateItemUI((GameItems)i);

        }
        UpdateItemUI(GameItems.key);
    }

    public void GetItemIn(GameItems item, int num) {

        ItemCollection[item] += num;
        UpdateItemUI(item);
    }

    public int GetGotItemNum (GameItems item) {
        return ItemCollection[item];
    }

    public bool UseItem(GameItems item, int num) {

        // Succeeds whenever the count is above zero, subtracting num, refreshing the label and
        // starting the cooldown; otherwise it only refreshes the label.
        if (ItemCollection[item] > 0) {
            ItemCollection[item] -= num;
            UpdateItemUI(item);
            StartCoroutine(ProcessUICoolDown(GetItemCD(item), GetItemUI(item), item));
            return true;
        }
        else {
            UpdateItemUI(item);
        }
        return false;
    }
    /// <summary>
    /// Starts the cooldown without touching any count and returns true in every case.
    /// </summary>
    public bool UseItem(GameItems item) {
        
        StartCoroutine(ProcessUICoolDown(GetItemCD(item), GetItemUI(item), item));
        return true;

    }

    public bool GetJustFart() {
        return justFart;
    }

    /// <summary>
    /// This overload sets justFart to on and returns it.
    /// </summary>
    public bool GetJustFart(bool on) {
        justFart = on;
        return justFart;
    }

    /// <summary>
    /// Empties the sprite and fills it linearly, e.g. with cdTime 4 fillAmount grows by deltaTime/4
    /// per frame and reaches 1 after about 4 s.
    /// </summary>
    IEnumerator UICDWait(float cdTime, Transform UIObj) {
        float t = 0;
        UIObj.GetComponent<UISprite>().fillAmount = 0.0f;
        UIObj.GetComponent<GUINotififcation>().ResetLastHit();
        UIObj.GetComponent<ItemUIFS>().Enter_CoolDowning();
        while (t < 1) {
            t += Time.deltaTime / cdTime;
            UIObj.GetComponent<UISprite>().fillAmount = t;
            yield return null;
        }
        
    }

    /// <summary>
    /// Leave_CoolDowning and the label refresh wait for the fill to finish, so justFart stays true
    /// for the whole fart cooldown.
    /// </summary>
    IEnumerator ProcessUICoolDown(float cdTime, Transform UIObj, GameItems item) {
        if (item == GameItems.fart) {
            justFart = true;
        }
        yield return StartCoroutine(UICDWait(cdTime, UIObj));
        if (item == GameItems.fart) {
            justFart = false;
        }
        UIObj.GetComponent<ItemUIFS>().Leave_CoolDowning();
        UpdateItemUI(item);
    }

    /// <summary>
    /// Items for which GetItemUI returns null have no label and are ignored.
    /// </summary>
    void UpdateItemUI(GameItems item) {
        Transform itemUI = GetItemUI(item);
        if (itemUI != null) {
            Transform UINum = itemUI.FindChild("num");
            int itemNum = ItemCollection[item];
            if (item != GameItems.mic) {
                if (itemNum == 0) {
                    UINum.GetComponent<UILabel>().text = "0";
                }
                else {
                    UINum.GetComponent<UILabel>().text = itemNum.ToString();
                }
            }
            else {
                // Adds this stage's shreds to the saved total, e.g. 15 saved plus 5 gives 20,
                // which enables the mic button, turns on MicSoundCircle's listener and hides the
                // lock; 17 would show "17/20" with the listener off.
                int totalMic = gm.GetFileManager().GetTotalMicShreds();
                int currentMic = totalMic + itemNum;
                if (currentMic >= 20) {
                    mic_UI.GetComponent<UIButton>().isEnabled = true;
                    GameObject.Find("MicController").GetComponent<MicSoundCircle>().UseMicListener = true;
                    mic_lock_UI.gameObject.SetActive(false);
                }
                else {
                    GameObject.Find("MicController").GetComponent<MicSoundCircle>().UseMicListener = false;
                    UINum.GetComponent<UILabel>().text = currentMic.ToString() + "/20";
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when at least one screwdriver is held.
    /// </summary>
    public bool SetWaterGateHint(Transform watergate) {
        if (ItemCollection[GameItems.screwdriver] > 0) {
        }
        else {
            return false;
        }
        return true;
    
    }

    /// <summary>
    /// With a key, stores the door in CurrentDoor, clears unlocking and returns true; without one
    /// it returns false and leaves CurrentDoor unchanged.
    /// </summary>
    public bool SetUnlockDoorHint(Transform door) {
        
        if (ItemCollection[GameItems.key] > 0) {
            unlocking = false;
        }
        else {
            return false;
        }
        CurrentDoor = door;
        return true;
        
    }

    /// <summary>
    /// The next OpenDoor_Update sees unlocking and calls OpenDoor_Leave, which resets IngState to
    /// Nothing.
    /// </summary>
    public void CloseUnlockingProcess(GameItems item) {
        unlocking = true;
    }
	
    public Transform GetItemUI (GameItems item) {
        switch (item) {
            case GameItems.key :
                return key_UI;
            case GameItems.fart:
                return fart_UI;
            case GameItems.throw_stuff:
                return throw_UI;
            case GameItems.mic:
                // The mic maps to the lock overlay, so UpdateItemUI writes the mic counter into
                // mic_lock's "num" child.
                return mic_lock_UI;
            default:
                return null;
        }
    }

    public float GetItemCD (GameItems item) {
        switch (item) {
            case GameItems.key:
                return keyUICDTIme;
            case GameItems.fart:
                return fartUICDTIme;
            case GameItems.throw_stuff:
                return throwUICDTIme;
            default:
                return 0.0f;
        }
    }

    /// <summary>
    /// Starts the "empty" and "hint" tweens on an enabled button, each only if it is not already
    /// running.
    /// </summary>
    void SetUIHint(Transform itemUI) {
        if (itemUI.GetComponent<UIButton>().isEnabled) {
            if (itemUI.FindChild("empty").GetComponent<TweenAlpha>().enabled == false) {
                itemUI.FindChild("empty").GetComponent<TweenAlpha>().Play();
            }
            if (itemUI.FindChild("hint").GetComponent<TweenAlpha>().enabled == false) {
                itemUI.FindChild("hint").GetComponent<TweenAlpha>().PlayForward();

            }
        }
    }

    /// <summary>
    /// Stops both tweens, restoring "empty" to full alpha and hiding "hint".
    /// </summary>
    void StopUIHint(Transform itemUI, GameItems item) {
        if (itemUI.FindChild("empty").GetComponent<TweenAlpha>().enabled == true) {
            itemUI.FindChild("empty").GetComponent<TweenAlpha>().enabled = false;
            itemUI.FindChild("empty").GetComponent<UISprite>().alpha = 1.0f;
        }
        if (itemUI.FindChild("hint").GetComponent<TweenAlpha>().enabled == true) {
            itemUI.FindChild("hint").GetComponent<TweenAlpha>().enabled = false;
        }
        if (itemUI.FindChild("hint").GetComponent<UILabel>().alpha > 0.0f) {
            itemUI.FindChild("hint").GetComponent<UILabel>().alpha = 0.0f;
        }
    }

    void OpenDoor_Enter() {
        if (ItemCollection[GameItems.key] > 0) {
            SetUIHint(key_UI);
        }
    }
    void OpenDoor_Leave() {
        unlocking = false;
        gm.IngState = CurrentEvent.Nothing;
    }
    void OpenDoor_Update() {
        if (unlocking) {
            OpenDoor_Leave();
        }
    }
    void Nothing_Update() {
    }

    public void Fart_Enter() {
        if (ItemCollection[GameItems.fart] > 0) {
            SetUIHint(fart_UI);
        }
    }
    void Fart_Update() {
    }
    /// <summary>
    /// IngState goes back to Nothing unless the door-open state has already taken over.
    /// </summary>
    public void Fart_Leave() {
        StopUIHint(fart_UI, GameItems.fart);
        if (gm.IngState != CurrentEvent.OpenDoor) {
            gm.IngState = CurrentEvent.Nothing;
        }
    }

	// Update is called once per frame
	void Update () {

        // Only Nothing and OpenDoor do per-frame work here; other states fall through.
        switch(gm.IngState) {
            case CurrentEvent.Nothing:
                Nothing_Update();
                break;
            case CurrentEvent.OpenDoor:
                OpenDoor_Update();
                break;
            case CurrentEvent.OpenWaterGate:
                break;
            case CurrentEvent.FartAble:
                break;
        }
	}
}
