using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One square of the board. type names the top obstacle, and block holds the obstacle objects from the
/// bottom up: a BLOCK under a wire or solid block is cleared only after the obstacle on top of it.
/// </summary>
public class Square : MonoBehaviour {

	public int row;
	public int col;
	public SquareTypes type;
	public List<GameObject> block = new List<GameObject> ();
	public Item item;

	public bool IsNone () {
		return type == SquareTypes.NONE;
	}

	/// <summary>
	/// An item can stand here: not a hole and not under a solid block.
	/// </summary>
	public bool CanGoInto () {
		return type != SquareTypes.NONE && type != SquareTypes.SOLIDBLOCK;
	}

	public bool IsWired () {
		return type == SquareTypes.WIREBLOCK || type == SquareTypes.WIREBLOCK1;
	}

	/// <summary>
	/// New items fall in from the top, so a solid block anywhere above keeps them from reaching this square.
	/// </summary>
	public bool IsHaveSolidAbove () {
		for (int r = row - 1; r >= 0; r--) {
			if (LevelManager.THIS.GetSquare (col, r).type == SquareTypes.SOLIDBLOCK)
				return true;
		}
		return false;
	}

	public bool IsHaveDestroybleObstacle () {
		return type == SquareTypes.SOLIDBLOCK || IsWired ();
	}

	/// <summary>
	/// Puts a new item here, falling in from above the board or standing in place. On INGREDIENT levels an
	/// item of the top row is an ingredient while fewer are on the board than the target still needs.
	/// </summary>
	public void GenItem (bool falling = true) {
		LevelManager lm = LevelManager.THIS;
		Vector3 pos = transform.position;
		if (falling)
			pos += new Vector3 (0, lm.squareHeight * (row + 1));
		GameObject go = Instantiate (lm.itemPrefab, pos, Quaternion.identity) as GameObject;
		go.transform.SetParent (transform.parent);
		item = go.GetComponent<Item> ();
		item.square = this;
		int ingredient = row == 0 && lm.target == Target.INGREDIENT ? NeededIngredient () : 0;
		item.GenColor (ingredient > 0 ? ingredient : -1, ingredient > 0);
		if (falling)
			item.StartFalling ();
	}

	// Counted over the squares: a new board's items are not active yet, so FindGameObjectsWithTag misses them.
	int NeededIngredient () {
		LevelManager lm = LevelManager.THIS;
		for (int j = 0; j < lm.ingrTarget.Length; j++) {
			if (lm.ingrTarget [j] == Ingredients.None)
				continue;
			int onBoard = 0;
			foreach (Item other in lm.GetItems ()) {
				if (other != null && other.currentType == ItemsTypes.INGREDIENT && other.color == 1000 + (int)lm.ingrTarget [j])
					onBoard++;
			}
			if (onBoard < lm.ingrCountTarget [j])
				return (int)lm.ingrTarget [j];
		}
		return 0;
	}

	/// <summary>
	/// The run of equal colors through this square, horizontal, vertical or both, when it is at least
	/// matches long. Ingredients and items that go never match, nor do items that fall, except while
	/// LevelManager.onlyFalling is set: then only falling items match. Each item returned is put into
	/// countedSquares.
	/// </summary>
	public List<Item> FindMatchesAround (FindSeparating separating = FindSeparating.NONE, int matches = 3, Hashtable countedSquares = null) {
		List<Item> result = new List<Item> ();
		if (!Matches (item, -1))
			return result;
		if (separating != FindSeparating.VERTICAL) {
			List<Item> line = Run (-1, 0);
			line.AddRange (Run (1, 0));
			if (line.Count + 1 >= matches)
				result.AddRange (line);
		}
		if (separating != FindSeparating.HORIZONTAL) {
			List<Item> line = Run (0, -1);
			line.AddRange (Run (0, 1));
			if (line.Count + 1 >= matches)
				result.AddRange (line);
		}
		if (result.Count > 0)
			result.Add (item);
		if (countedSquares != null) {
			foreach (Item counted in result)
				countedSquares [counted] = counted;
		}
		return result;
	}

	List<Item> Run (int dx, int dy) {
		List<Item> run = new List<Item> ();
		Square next = Neighbour (dx, dy);
		while (next != null && Matches (next.item, item.color)) {
			run.Add (next.item);
			next = next.Neighbour (dx, dy);
		}
		return run;
	}

	static bool Matches (Item other, int color) {
		return other != null && other.currentType == ItemsTypes.RED_ITEM && !other.destroying
			&& other.falling == LevelManager.THIS.onlyFalling && (color < 0 || other.color == color);
	}

	/// <summary>
	/// The square dx columns and dy rows away, or null past the board's edge.
	/// </summary>
	public Square Neighbour (int dx, int dy) {
		if (col + dx < 0 || row + dy < 0)
			return null;
		return LevelManager.THIS.GetSquare (col + dx, row + dy);
	}

	/// <summary>
	/// The empty square, past holes, that the item here would drop into, or null: at the bottom, above
	/// a solid block or an item, or for a wired item.
	/// </summary>
	public Square FallTarget () {
		Square below = Neighbour (0, 1);
		while (below != null && below.IsNone ())
			below = below.Neighbour (0, 1);
		return !IsWired () && below != null && below.CanGoInto () && below.item == null ? below : null;
	}

	/// <summary>
	/// The item here drops into the first square below that can take it.
	/// </summary>
	public void FallOut () {
		Square below = FallTarget ();
		if (item != null && below != null) {
			below.item = item;
			item.square = below;
			item = null;
		}
	}

	/// <summary>
	/// Removes the top obstacle. A cleared BLOCK counts TargetBlocks down and goes through
	/// CheckCollectedTarget; a wire or solid block scores.
	/// </summary>
	public void DestroyBlock () {
		if (block.Count == 0)
			return;
		LevelManager lm = LevelManager.THIS;
		if (type == SquareTypes.BLOCK) {
			lm.TargetBlocks--;
			lm.CheckCollectedTarget (gameObject);
			lm.PopupScore (lm.scoreForBlock, transform.position, 0);
		} else {
			lm.PopupScore (type == SquareTypes.SOLIDBLOCK ? lm.scoreForSolidBlock : lm.scoreForWireBlock, transform.position, 0);
		}
		GameObject top = block [block.Count - 1];
		block.Remove (top);
		Destroy (top);
		type = block.Count > 0 ? SquareTypes.BLOCK : SquareTypes.EMPTY;
	}
}
