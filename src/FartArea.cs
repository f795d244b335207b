using UnityEngine;

public class FartArea : MonoBehaviour {

    public Transform SpawnPoint;
    GameItemManager gim;
    GamePlayManager gm;
    Transform prisoner;

    bool detectable = true;
	// Use this for initialization
	void Start () {
        gim = GameObject.Find("GameItems").GetComponent<GameItemManager>();
        gm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
	}
	
    void OnTriggerEnter(Collider self) {
        if (detectable && self.transform == gm.GetMainCharacter()) {
            gim.Fart_Enter();
        }
    }
    /// <summary>
    /// Fart_Enter is sent again on every physics step while the main character stays inside.
    /// </summary>
    void OnTriggerStay(Collider self) {
        if (detectable) {
            if (self.transform == gm.GetMainCharacter()) {
                gim.Fart_Enter();
            }
            // The just-fart flag is cleared here either way, so it is handled once. With a
            // prisoner, every fart_area is disabled. Without one, only this area stops detecting.
            if (gim.GetJustFart()) {
                if (SpawnPoint) {
                    prisoner = BasicHelper.CheckCellEmpty(SpawnPoint);
                    if (prisoner != null) {
                        Debug.Log("their is a prison: " + SpawnPoint.name);
                        foreach (GameObject go in GameObject.FindGameObjectsWithTag("fart_area")) {
                            go.GetComponent<FartArea>().SetFartAreaEnbale(false);
                        }
                        gim.GetJustFart(false);
                    }
                    else {
                        Debug.Log("their is no prison: " + SpawnPoint.name);
                        detectable = false;
                        gim.GetJustFart(false);
                    }
                }
            }

        }
    }
    /// <summary>
    /// Not gated by detectable, so Fart_Leave still fires after this area is disabled.
    /// </summary>
    void OnTriggerExit(Collider self) {
        if (self.transform == gm.GetMainCharacter()) {
            gim.Fart_Leave();
        }
    }
    public void SetFartAreaEnbale(bool on) {
        detectable = on;
    }

	// Update is called once per frame
	void Update () {
	
	}
}
