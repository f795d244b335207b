using UnityEngine;

/// <summary>
/// Holds the current game state for other scripts.
/// </summary>
public class GameFlow : MonoBehaviour {

    public GameState CurrentGameState;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
