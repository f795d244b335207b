/*
 * Twenty-nine trophy titles numbered 0 to 28 by position, Fresh_Breaker first; appending keeps
 * existing numbers, while inserting or reordering shifts them.
 */
using UnityEngine;

public enum TrophyTitles {
	Fresh_Breaker,
	Fast_Breaker,
	Cool_Head,
	Jail_Breaker,
	The_First_Lamp,
	Effortless,
	Patient_Warrior,
	Lamp_Master,
	Scrupulous_Planner,
	Dead_Body_Maker,
	Time_Handler,
	Social_Master,
	Cheese_Lover,
	Rock_Star,
	Glory_Fighter,
	Rescue_Captain,
	Trick_Master,
	Stealing_Master,
	Smart_Ass,
	Ghost,
	Mic_King,
	King_of_Escape,
	Crafty_Fox,
	Quick_Witted,
	Brave_Warrior,
	Gold_Finger,
	Manipulator,
	The_One,
	Daimaku
}
