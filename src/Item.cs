using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One item on the board, tagged "Item". color indexes items for a plain item; an ingredient has color
/// 1000 plus its Ingredients value and shows its sprite on the first child.
/// </summary>
public class Item : MonoBehaviour {

	public Sprite[] items;
	public Square square;
	public int color;
	public ItemsTypes currentType = ItemsTypes.RED_ITEM;
	public ItemsTypes nextType = ItemsTypes.RED_ITEM;
	public bool dragThis;
	public Vector3 mousePos;
	public Vector3 deltaPos;
	public Vector3 switchDirection;
	public string SepStats = string.Empty;
	public Animator anim;
	public bool destroying;
	public bool animationFinished;
	public bool falling;
	public float fallSpeed = 12f;

	public Vector3 GetMousePosition () {
		return Camera.main.ScreenToWorldPoint (Input.mousePosition);
	}

	/// <summary>
	/// While dragged, follows the mouse until it has moved about half a square, then swaps with the
	/// neighbour that way. A falling item moves to its square.
	/// </summary>
	void Update () {
		if (dragThis) {
			deltaPos = GetMousePosition () - mousePos;
			float half = LevelManager.THIS.squareWidth / 2;
			if (Mathf.Abs (deltaPos.x) > half || Mathf.Abs (deltaPos.y) > half) {
				dragThis = false;
				if (Mathf.Abs (deltaPos.x) > Mathf.Abs (deltaPos.y))
					switchDirection = new Vector3 (deltaPos.x > 0 ? 1 : -1, 0);
				else
					switchDirection = new Vector3 (0, deltaPos.y > 0 ? 1 : -1);
				Square neighbour = square.Neighbour ((int)switchDirection.x, -(int)switchDirection.y);
				if (neighbour != null && neighbour.item != null && !neighbour.IsWired () && !LevelManager.THIS.DragBlocked)
					StartCoroutine (Switching (neighbour.item));
			}
		}
		if (falling)
			falling = !StepToSquare ();
	}

	// Moves a step toward the square; true once there.
	bool StepToSquare () {
		transform.position = Vector3.MoveTowards (transform.position, square.transform.position, fallSpeed * Time.deltaTime);
		return transform.position == square.transform.position;
	}

	/// <summary>
	/// Swaps with other. A swap that makes a match spends a move on a MOVES level and starts the
	/// cascade; any other is undone and costs nothing.
	/// </summary>
	IEnumerator Switching (Item other) {
		LevelManager lm = LevelManager.THIS;
		lm.DragBlocked = true;
		SwapSquares (other);
		yield return MoveToSquares (other);
		if (square.FindMatchesAround ().Count > 0 || other.square.FindMatchesAround ().Count > 0) {
			if (lm.limitType == LIMIT.MOVES)
				lm.Limit--;
			lm.moveID++;
			lm.lastDraggedItem = this;
			lm.FindMatches ();
		} else {
			SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.noMatch);
			SwapSquares (other);
			yield return MoveToSquares (other);
			lm.DragBlocked = false;
		}
	}

	void SwapSquares (Item other) {
		Square mine = square;
		square = other.square;
		other.square = mine;
		square.item = this;
		mine.item = other;
	}

	IEnumerator MoveToSquares (Item other) {
		while (!(StepToSquare () & other.StepToSquare ()))
			yield return null;
	}

	/// <summary>
	/// A plain item takes newColor within the level's COLOR LIMIT (a random one for -1); with ingredient
	/// set, the item becomes that kind of ingredient.
	/// </summary>
	public void GenColor (int newColor = -1, bool ingredient = false) {
		if (ingredient) {
			currentType = nextType = ItemsTypes.INGREDIENT;
			color = 1000 + newColor;
			transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = LevelManager.THIS.ingrediendSprites [newColor];
			GetComponent<SpriteRenderer> ().sprite = null;
			return;
		}
		int limit = LevelManager.THIS.colorLimit;
		color = newColor < 0 ? Random.Range (0, limit) : newColor % limit;
		GetComponent<SpriteRenderer> ().sprite = items [color];
	}

	/// <summary>
	/// Takes the item off its square. With showScore it counts for the targets, scores, and clears the
	/// obstacle on its square and solid blocks beside it; explEffect plays an effect from the pool.
	/// </summary>
	public void DestroyItem (bool showScore = false, string anim_name = "", bool explEffect = false) {
		if (destroying)
			return;
		destroying = true;
		if (square.item == this)
			square.item = null;
		LevelManager lm = LevelManager.THIS;
		if (showScore) {
			lm.CheckCollectedTarget (gameObject);
			lm.PopupScore (lm.scoreForItem, transform.position, color);
			square.DestroyBlock ();
			foreach (Square near in new Square[] { square.Neighbour (-1, 0), square.Neighbour (1, 0), square.Neighbour (0, -1), square.Neighbour (0, 1) }) {
				if (near != null && near.type == SquareTypes.SOLIDBLOCK)
					near.DestroyBlock ();
			}
		}
		if (explEffect) {
			GameObject expl = lm.GetExplFromPool ();
			if (expl != null) {
				expl.transform.position = transform.position;
				expl.GetComponent<Animator> ().SetInteger ("color", color);
			}
		}
		anim.SetTrigger (anim_name == string.Empty ? "destroy" : anim_name);
		StartCoroutine (DestroyAfter (0.2f));
	}

	/// <summary>
	/// Goes without scoring, as when the board is reshuffled.
	/// </summary>
	public void SmoothDestroy () {
		DestroyItem ();
	}

	IEnumerator DestroyAfter (float seconds) {
		yield return new WaitForSeconds (seconds);
		animationFinished = true;
		Destroy (gameObject);
	}

	public void DestroyHorizontal () {
		LevelManager.THIS.StrippedShow (gameObject, true);
		DestroyLine (LevelManager.THIS.GetRow (square.row), LevelManager.THIS.GetRowSquaresObstacles (square.row));
	}

	public void DestroyVertical () {
		LevelManager.THIS.StrippedShow (gameObject, false);
		DestroyLine (LevelManager.THIS.GetColumn (square.col), LevelManager.THIS.GetColumnSquaresObstacles (square.col));
	}

	void DestroyLine (List<Item> line, List<Square> obstacles) {
		foreach (Square obstacle in obstacles)
			obstacle.DestroyBlock ();
		foreach (Item each in line) {
			if (each != null && each.currentType == ItemsTypes.RED_ITEM)
				each.DestroyItem (true, string.Empty, true);
		}
	}

	/// <summary>
	/// Clears every plain item of that color.
	/// </summary>
	public void DestroyColor (int p) {
		foreach (GameObject each in GameObject.FindGameObjectsWithTag ("Item")) {
			Item other = each.GetComponent<Item> ();
			if (other.color == p && other.currentType == ItemsTypes.RED_ITEM)
				other.DestroyItem (true, string.Empty, true);
		}
	}

	public void StartFalling () {
		falling = transform.position != square.transform.position;
	}

	/// <summary>
	/// An item beside an empty square diagonally below, one that can take it and that nothing falls into
	/// from above, moves into it, falls there and answers true. A wired item stays.
	/// </summary>
	public bool GetNearEmptySquares () {
		if (square.IsWired ())
			return false;
		foreach (Square near in new Square[] { square.Neighbour (-1, 1), square.Neighbour (1, 1) }) {
			if (near != null && near.CanGoInto () && near.item == null && near.IsHaveSolidAbove ()) {
				square.item = null;
				square = near;
				near.item = this;
				StartFalling ();
				return true;
			}
		}
		return false;
	}

	public void StartIdleAnim () {
		anim.SetTrigger ("idle");
	}
}
