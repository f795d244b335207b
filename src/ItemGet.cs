/*
 * Pickup that, while Ready, gives its ItemKind and ItemNum to the scene's GameItemManager when the
 * main character's collider enters or stays in its trigger, then destroys itself.
 */
using UnityEngine;

public class ItemGet : MonoBehaviour {
	public GameItems ItemKind;
	public bool Ready;
	public bool NoNeedLight;
	public int ItemNum = 1;

	private GameItemManager gItem;
	private GamePlayManager gm;
	// Use this for initialization
	void Start () {
		gItem = GameObject.Find("GameItems").GetComponent<GameItemManager>();
		gm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
	}

	void OnTriggerEnter(Collider self){
		// Kind others is never collected. Ready is cleared first so that a Stay callback arriving
		// before the deferred destroy cannot add the item twice.
		if(ItemKind != GameItems.others && self.transform == gm.MainCharacter && Ready){
			gItem.GetItemIn(ItemKind, ItemNum);
			Ready = false;
			DestroyObject(transform.gameObject);
		}
	}

	void OnTriggerStay(Collider self){
		if(ItemKind != GameItems.others && self.transform == gm.MainCharacter && Ready){
			gItem.GetItemIn(ItemKind, ItemNum);
			Ready = false;
			DestroyObject(transform.gameObject);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
