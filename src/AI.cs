using UnityEngine;
using System.Collections;

/// <summary>
/// Looks for a move that makes a match: with none, the board is reshuffled; otherwise the move is shown
/// as a hint once the player has been idle a few seconds.
/// </summary>
public class AI : MonoBehaviour {

	public static AI THIS;
	public bool allowShowTip;
	public float tipDelay = 3f;
	public Item tipItem;
	public Vector3 tipDirection;

	void Awake () {
		THIS = this;
	}

	public IEnumerator CheckPossibleCombines () {
		LevelManager lm = LevelManager.THIS;
		allowShowTip = true;
		int moveID = lm.moveID;
		tipItem = null;
		Item found = null;
		Vector3 direction = Vector3.zero;
		for (int row = 0; row < lm.maxRows && found == null; row++) {
			for (int col = 0; col < lm.maxCols && found == null; col++) {
				Square square = lm.GetSquare (col, row);
				if (MakesMatch (square, square.Neighbour (1, 0))) {
					found = square.item;
					direction = new Vector3 (1, 0);
				} else if (MakesMatch (square, square.Neighbour (0, 1))) {
					found = square.item;
					direction = new Vector3 (0, -1);
				}
			}
		}
		if (found == null) {
			lm.NoMatches ();
			yield break;
		}
		float idleUntil = Time.time + tipDelay;
		while (Time.time < idleUntil) {
			if (!allowShowTip || lm.gameStatus != GameState.Playing || lm.moveID != moveID)
				yield break;
			yield return null;
		}
		tipItem = found;
		tipDirection = direction;
		found.anim.SetTrigger ("tip");
	}

	// Tries the swap of the two items in place and undoes it.
	static bool MakesMatch (Square a, Square b) {
		if (b == null || a.item == null || b.item == null || a.IsWired () || b.IsWired ())
			return false;
		Item first = a.item;
		a.item = b.item;
		b.item = first;
		bool match = a.FindMatchesAround ().Count > 0 || b.FindMatchesAround ().Count > 0;
		b.item = a.item;
		a.item = first;
		return match;
	}
}
