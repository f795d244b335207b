/*
 * Holds a character's hit points, which Start sets from the game manager's MaxHp, and shows damage
 * as the fill of an "hp" sprite under hpUI.
 */
using UnityEngine;

public class HPManager : MonoBehaviour {

	public int MaxHP;
	public int HP;
	public bool Prisoner;

	GameItemManager gim;
	GamePlayManager gm;

	SoundClipManager sound;

	public Transform hpUI;
	public string hpUIString;

	void Start () {
		gm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
		gim = GameObject.Find("GameItems").GetComponent<GameItemManager>();
		if(!hpUI)
			hpUI = GameObject.Find(hpUIString).transform;

		MaxHP = gm.MaxHp;
		sound = GetComponent<SoundClipManager>();

		HP = MaxHP;
	}

	public void GetHurt(int dmg){			
		
		// Damage beyond the remaining HP clamps to 0; for example HP 3 with dmg 5 gives 0.
		if(HP > 0){	
			if(HP >= dmg){
				HP = HP - dmg;		
			}else{
				HP = 0;
			}
		}
		if(HP <= 0){
			RunOutOfHP();
		}

		// The fill is HP/MaxHP, so 3/10 gives 0.3; only GetHurt refreshes the bar.
		float amount = (float)HP / (float)MaxHP;
		hpUI.FindChild("hp").GetComponent<UISprite>().fillAmount = amount;

		if(dmg > 0)
		sound.PlaySound(sound.Clips[0],false);
	}

	public int GetCurrentHP(){
		return HP;
	}

	public void AidHp(int hp){
		if(HP + hp <= MaxHP){
			HP += hp;				
		}else{
			HP = MaxHP;
		}
		if(hp > 0)
		sound.PlaySound(sound.Clips[1],false);
	}

	public void Reborn(){
		HP = MaxHP;
	}

	void RunOutOfHP(){

	}

	void Update(){
	}
}
