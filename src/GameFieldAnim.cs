/*
 * Sets the level's game status to Playing whenever EndAnimGamField runs.
 */
using UnityEngine;

public class GameFieldAnim : MonoBehaviour {

	void EndAnimGamField(){
		LevelManager.THIS.gameStatus = GameState.Playing;
	}
}
