/*
 * Runs one match-three level at a time: it parses a level text file, builds the square grid, fills
 * it with items, cascades matches until the board settles, and decides win or loss. Control flows
 * through the gameStatus setter. Assigning PrepareGame resets the targets, loads the file and then
 * assigns WaitForPopup, which builds the board through InitLevel and shows the target panels.
 * Moves, boosters and reshuffles all end in the FallingDown coroutine, which loops until nothing
 * is left to match or fall, then calls CheckWinLose. State is shared through the static THIS,
 * Instance and Score and through the row-major squaresArray and levelSquaresFile, both indexed as
 * row * maxCols + col.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Plugins.SmartLevelsMap.Scripts;
using UnityEngine.UI;

/// <summary>
/// One scene instance is reached through the static THIS and Instance fields; the board, score,
/// targets and match search below are all read and changed through them.
/// </summary>
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Set only in Start, while Instance is set already in Awake, so THIS is still null for any
    /// code that runs before Start.
    /// </summary>
    public static LevelManager THIS;
    public static LevelManager Instance;
	public GameObject itemPrefab;
    public GameObject squarePrefab;
	public GameObject squarePrefab1;

    public Sprite squareSprite;
	public Sprite squareSprite1;

	public UnityEngine.UI.Text lifes;

    public int maxRows = 9;
    public int maxCols = 9;
    public float squareWidth = 1.2f;
    public float squareHeight = 1.2f;
    
	internal int[][] mc2;

    public ArrayList playingObjectsScriptList;
    public GameObject blockPrefab;
    public GameObject wireBlockPrefab;
	public GameObject wireBlockPrefab1;
    public GameObject solidBlockPrefab;
    public GameObject undesroyableBlockPrefab;
    public GameObject thrivingBlockPrefab;
    public LifeShop lifeShop;

    /// <summary>
    /// Match groups found in the current pass of FallingDown; the list is replaced on each pass.
    /// </summary>
    private List<List<Item>> combinedItems = new List<List<Item>>();
    /// <summary>
    /// Defaults to 81 EMPTY squares for the 9x9 default; replaced when a level file has a SIZE line.
    /// </summary>
    private SquareBlocks[] levelSquaresFile = Enumerable.Range(0, 81).Select(i => new SquareBlocks { block = SquareTypes.EMPTY }).ToArray();
    /// <summary>
    /// Parent of every square; EnableMap destroys all its children, so the board is rebuilt by
    /// GenerateLevel for each level.
    /// </summary>
    public Transform GameField;
    public Vector2 firstSquarePosition;
    /// <summary>
    /// Row-major grid of squares: col 2, row 3 on a 9-column board is index 3 * 9 + 2 = 29. It is
    /// reallocated in PrepareGame and again when a SIZE line is parsed.
    /// </summary>
    public Square[] squaresArray;
    /// <summary>
    /// Items queued for destruction whether or not they match, filled by SetTypeByColor and
    /// CheckIngredient and emptied on each FallingDown pass.
    /// </summary>
    public List<Item> destroyAnyway = new List<Item>();

    /// <summary>
    /// Set by CheckExtraPackage only when it is null, and cleared by FallingDown after an extra
    /// half-second wait when its next type is not RED_ITEM.
    /// </summary>
    public Item lastDraggedItem;

    public GameObject popupScore;

    public LIMIT limitType;
    public int scoreForItem = 10;
    public int scoreForBlock = 100;
    public int scoreForWireBlock = 100;
    public int scoreForSolidBlock = 100;
    public int scoreForThrivingBlock = 100;

    /// <summary>
    /// Remaining moves or seconds, depending on limitType; TimeTick counts it down and CheckWinLose
    /// clamps it at zero.
    /// </summary>
    public int Limit = 30;
    /// <summary>
    /// Keeps the loaded limit so CheckStars can turn the remaining Limit into a percentage.
    /// </summary>
    public int StartingTimeLimit = 10;
    public int TargetScore = 1000;
    public int targetBlocks;

    /// <summary>
    /// Clamps negative values to zero, so decrementing past zero stores 0; CreateSquare increments
    /// it once per BLOCK square.
    /// </summary>
    public int TargetBlocks{
        get { return targetBlocks; }
        set { 
            if(value<0)
                value = 0;
            targetBlocks = value;
        }

    }

    private bool dragBlocked;
    public bool DragBlocked
    {
        get { return dragBlocked; }
        set { dragBlocked = value; }
    }

    public int currentLevel = 1;
    public int ExtraFailedMoves = 5;
    public int ExtraFailedSecs = 30;
    public int FailedCost;
    public static int strTimeLeft;

    public string[] InAppIDs;
    public string GoogleLicenseKey;
    public string gameStats = string.Empty;
    public bool itemsHided;

    /// <summary>
    /// Backing field. Assigning it directly skips every side effect in the setter below; its
    /// default 0 is Map, the first GameState member.
    /// </summary>
    internal GameState GameStatus = 0;
    /// <summary>
    /// Every assignment runs the actions for the new state, even when the state has not changed.
    /// Some branches assign gameStatus again and so nest one state inside another: assigning
    /// PrepareGame calls PrepareGame(), which assigns WaitForPopup and builds the whole level
    /// before control returns here to set gameStats.
    /// </summary>
    public GameState gameStatus
    {
        get { return GameStatus; }
        set
        {
            GameStatus = value;
            
            if (value == GameState.PrepareGame)
            {
                // Restarts the looping music with clip 1 for play; the Map branch uses clip 0.
                MusicBase.Instance.GetComponent<AudioSource>().Stop();
                MusicBase.Instance.GetComponent<AudioSource>().loop = true;
                MusicBase.Instance.GetComponent<AudioSource>().clip = MusicBase.Instance.music[1];
                MusicBase.Instance.GetComponent<AudioSource>().Play();
                
                PrepareGame();
                gameStats = "Preps"; 
            }
            else if (value == GameState.WaitForPopup)
            {
                InitLevel();
            }
            else if (value == GameState.PreFailed)
            {
                GameObject.Find("CanvasGlobal").transform.Find("PreFailed").gameObject.SetActive(true);
                PanelScript.instance.xMark.SetActive(false);
            }
            else if (value == GameState.Map)
            {
                gameStats = "Map";

                // A positive "OpenLevelTest" preference skips the map and goes straight into
                // PrepareGame through a nested assignment. The flag is then reset to 0 and saved,
                // so the next Map visit shows the map.
                if (PlayerPrefs.GetInt("OpenLevelTest") <= 0)
                {
                    MusicBase.Instance.GetComponent<AudioSource>().Stop();
                    MusicBase.Instance.GetComponent<AudioSource>().loop = true;
                    MusicBase.Instance.GetComponent<AudioSource>().clip = MusicBase.Instance.music[0];
                    MusicBase.Instance.GetComponent<AudioSource>().Play();
                    EnableMap(true);
                    gameStats = "Map";
                }
                else
                {
                    THIS.gameStatus = GameState.PrepareGame;
                    PlayerPrefs.SetInt("OpenLevelTest", 0);
                    PlayerPrefs.Save();
                }
            }
            else if (value == GameState.Pause)
            {
                // A time scale of 0 also suspends every WaitForSeconds coroutine, including
                // TimeTick and PreWinAnimationsCor, until Playing sets it back to 1.
                Time.timeScale = 0;
            }
            else if (value == GameState.Playing)
            {
                PanelScript.instance.xMark.SetActive(true);
                Time.timeScale = 1;
                // Each entry into Playing starts another CheckPossibleCombines coroutine on
                // AI.THIS.
                StartCoroutine(AI.THIS.CheckPossibleCombines());
            }
            else if (value == GameState.GameOver)
            {
                GameObject.Find("CanvasGlobal").transform.Find("MenuFailed").gameObject.SetActive(true);
                MusicBase.Instance.GetComponent<AudioSource>().Stop();
                SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.gameOver[0]);
                // The manager's name is set before OnFinished is called, in the same way as in the
                // Win branch.
                CallOn_AnimationManager.name = "MenuFailed";
               PanelScript.instance.xMark.SetActive(false);
                CallOn_AnimationManager.OnFinished();
            }
            else if (value == GameState.PreWinAnimations)
            {
                PanelScript.instance.xMark.SetActive(false);
                // The coroutine saves the result after three seconds and then assigns Win.
                StartCoroutine(PreWinAnimationsCor());
            }
            else if (value == GameState.Win)
            {
                MusicBase.Instance.GetComponent<AudioSource>().Stop();
                GameObject.Find("CanvasGlobal").transform.Find("MenuComplete").gameObject.SetActive(true);
                PanelScript.instance.xMark.SetActive(false);
		             SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.complete [0]);
                // Counts the wins since Start set it to zero.
                passLevelCounter++;
                CallOn_AnimationManager.name = "MenuComplete";
               
                CallOn_AnimationManager.OnFinished ();
                Boosters.instance.disableBooster();
                PanelScript.instance.xMark.SetActive(false);
            }


        }
    }

    void Awake()
    {
        // Instance is available from Awake, before Start sets THIS and enters the Map state.
        Instance = this;
    }

    /// <summary>
    /// GetInt returns 0 when "OpenLevel" is missing, and 0 is mapped to level 1, so a first run
    /// loads level 1.
    /// </summary>
    public void LoadLevel()
    {
        currentLevel = PlayerPrefs.GetInt("OpenLevel");
        if (currentLevel == 0)
        {
            currentLevel = 1;
        }
        LoadDataFromLocal(currentLevel);
    }
    /// <summary>
    /// Switches between the map and the level objects. On enabling, the camera's orthographic size
    /// is picked by exact float equality on the height/width ratio; a ratio that matches no branch
    /// keeps the current size. On disabling, the main camera is moved back to (0, 0, -10). In both
    /// cases every child of GameField is destroyed.
    /// </summary>
    public void EnableMap(bool enable)
    {
        LevelsMap.SetActive(enable);
        Level.SetActive(!enable);
        if (enable)
        {
		        // Example: a 1080x1920 portrait screen gives 1920 / 1080 = 1.7777778, which
		        // selects size 7.12.
		        float ratio = (float)Screen.height/Screen.width;
		        if(ratio==1.6f){
			        GetComponent<Camera>().orthographicSize = 6.4f;}
				else if(ratio==1.5f){
					GetComponent<Camera>().orthographicSize = 6f;}
				else if(ratio==1.6666666f){
					GetComponent<Camera>().orthographicSize = 6.68f;}
				else if(ratio==1.7791667f||ratio==1.7777778f){
					GetComponent<Camera>().orthographicSize = 7.12f;}
				else if(ratio==1.7066667f){
					GetComponent<Camera>().orthographicSize = 6.84f;}
		        else if (ratio == 1.6266667f) {
			        GetComponent<Camera> ().orthographicSize = 6.52f;
		        }
		        // Keeps the camera's current y and moves it to x = 0.
		        GetComponent<Camera> ().GetComponent<MapCamera> ().SetPosition (new Vector2 (0, GetComponent<Camera> ().transform.position.y));
        }
		Camera.main.GetComponent<MapCamera>().enabled = enable;
		if (enable) {
			GameField.gameObject.SetActive (false);
		}

        if (!enable) {
			Camera.main.transform.position = new Vector3 (0, 0, -10);
		}
		// Destroy takes effect at the end of the frame, so the old squares still exist for the
		// rest of this frame.
		foreach (Transform child in GameField) {
			Destroy(child.gameObject);
		}
    }

    public GameObject Level, LevelsMap;
    private int passLevelCounter;

    public Target target;

    public bool thrivingBlockDestroyed;

    /// <summary>
    /// Twenty reusable explosion effects, created in Start. An enabled SpriteRenderer marks an
    /// entry as in use.
    /// </summary>
    public GameObject[] itemExplPool = new GameObject[20];


    /// <summary>
    /// Entering Map here runs the setter first, with its music and EnableMap(true), and only then
    /// fills the explosion pool.
    /// </summary>
    void Start()
    {
        THIS = this;
        Instance = this;
        gameStatus = GameState.Map;

        // Fills every place of the pool with a hidden explosion effect.
        for (int i = 0; i < itemExplPool.Length; i++) {
			// Each effect starts at this object's position with its renderer hidden, so
			// GetExplFromPool treats it as free.
			itemExplPool [i] = Instantiate (Resources.Load ("Prefabs/Effects/ItemExpl"), transform.position, Quaternion.identity) as GameObject;
			itemExplPool [i].GetComponent<SpriteRenderer> ().enabled = false;
		}
	passLevelCounter = 0;

    }

    /// <summary>
    /// Holds the running timer so InitLevel can stop the previous level's timer before starting a
    /// new one.
    /// </summary>
    IEnumerator timeTick;

    /// <summary>
    /// Called from the WaitForPopup branch. GenerateLevel creates the squares and starts their
    /// entry animation. ReGenLevel sees a state that is neither Playing nor RegenLevel, so it
    /// destroys any tagged items with effects and then fills the board through RegenMatches.
    /// </summary>
    void InitLevel()
    {
        GenerateLevel();
        ReGenLevel();
        // Only time-limited levels get a ticking coroutine; move-limited levels change Limit
        // elsewhere.
        if (limitType == LIMIT.TIME)
        {
            if (timeTick != null) StopCoroutine(timeTick);
            timeTick = TimeTick();
            StartCoroutine(timeTick);
        }

        InitTargets();
        GameField.gameObject.SetActive(true);

    }

    /// <summary>
    /// Remaining count per target slot; StartAnimateIngredient decrements it and CheckWinLose reads
    /// all four entries.
    /// </summary>
    public int[] ingrCountTarget = new int[4];
    public Ingredients[] ingrTarget = new Ingredients[4];
    public CollectItems[] collectItems = new CollectItems[4];
	/// <summary>
	/// Counts as loaded from the file, kept unchanged so InitTargets can hide the fourth slot when
	/// its count was zero.
	/// </summary>
	public int[] initialTargetCount = new int[4];

    /// <summary>
    /// Chooses which HUD panel is visible. The ingredient/collect panel shows when slot 0 or slot 1
    /// has a count; the blocks panel when targetBlocks is positive; the score panel only when there
    /// are no blocks and slots 0 and 1 are both zero. Slots 2 and 3 are not checked when choosing
    /// the ingredient panel.
    /// </summary>
    void InitTargets()
    {
		Debug.Log ("ITEM COUNT SA 4th ITEM AY:" + initialTargetCount [3]);
        blocksObject.SetActive(false);
			ingrObject.SetActive(false);
			scoreTargetObject.SetActive(false);
			GameObject ingr1 = ingrObject.transform.Find("foodReq01_img").Find("Ingr1").gameObject;
			GameObject ingr2 = ingrObject.transform.Find("foodReq02_img").Find("Ingr2").gameObject;
			GameObject ingr3 = ingrObject.transform.Find("foodReq03_img").Find("Ingr3").gameObject;
			GameObject ingr4 = ingrObject.transform.Find("foodReq04_img").Find("Ingr4").gameObject;
			GameObject ingr4par = ingrObject.transform.Find("foodReq04_img").gameObject;
	   		// Shows the stored "Lifes" preference, which reads 0 when the key is missing.
	   		lifes.text = ""+PlayerPrefs.GetInt("Lifes");
			ingr1.SetActive(true);
			ingr2.SetActive(true);
			ingr3.SetActive(true);
			ingr4.SetActive(true);
			if (ingrCountTarget [0] == 0 && ingrCountTarget [1] == 0) {
				ingrObject.SetActive (false);
			} else if (ingrCountTarget [0] > 0 || ingrCountTarget [1] > 0) {
				blocksObject.SetActive (false);
				ingrObject.SetActive (true);
				ingr1 = ingrObject.transform.Find ("foodReq01_img").Find ("Ingr1").gameObject;
				ingr2 = ingrObject.transform.Find ("foodReq02_img").Find ("Ingr2").gameObject;
				ingr3 = ingrObject.transform.Find ("foodReq03_img").Find ("Ingr3").gameObject;
				ingr4 = ingrObject.transform.Find ("foodReq04_img").Find ("Ingr4").gameObject;
				if (target == Target.INGREDIENT) {
					// Merges two slots that ask for the same ingredient: counts of 3 and 2 of one
					// kind become 5 in slot 0, and slot 1 becomes None with 0.
					if (ingrCountTarget [0] > 0 && ingrCountTarget [1] > 0 && ingrTarget [0] == ingrTarget [1]) {
						ingrCountTarget [0] += ingrCountTarget [1];
						ingrCountTarget [1] = 0;
						ingrTarget [1] = Ingredients.None;
					}
					ingr1.GetComponent<Image>().sprite = ingrediendSprites [(int)ingrTarget [0]];
					ingr2.GetComponent<Image>().sprite = ingrediendSprites [(int)ingrTarget [1]];
				} else if (target == Target.COLLECT) {
			
					// Collect sprites are indexed by the enum value plus 2; a collect value of 1
					// selects entry 3 of each sprite array.
					ingr1.GetComponent<Image> ().sprite = ingrediendSprites [(int)collectItems [0] + 2];
					ingr2.GetComponent<Image> ().sprite = ingrediendSprites [(int)collectItems [1] + 2];
              
					ingr3.GetComponent<Image> ().sprite = ingrediendSprites [(int)collectItems [2] + 2];
					ingr4.GetComponent<Image> ().sprite = ingrediendSprites [(int)collectItems [3] + 2];
               
					PrePlayItem1.GetComponent<Image>().sprite = PreplayItemsSprites[(int)collectItems[0] + 2];
					PrePlayItem2.GetComponent<Image>().sprite = PreplayItemsSprites [(int)collectItems[1] + 2];
					PrePlayItem3.GetComponent<Image>().sprite = PreplayItemsSprites[(int)collectItems[2] + 2];
					PrePlayItem4.GetComponent<Image>().sprite = PreplayItemsSprites[(int)collectItems[3] + 2];
                
					PreFailItem1.GetComponent<Image>().sprite = PreFailedItemsSprites[(int)collectItems[0] + 2];
					PreFailItem2.GetComponent<Image>().sprite = PreFailedItemsSprites [(int)collectItems[1] + 2];
					PreFailItem3.GetComponent<Image>().sprite = PreFailedItemsSprites[(int)collectItems[2] + 2];
					PreFailItem4.GetComponent<Image>().sprite = PreFailedItemsSprites[(int)collectItems[3] + 2];
                    
					GameObject.Find("Level").transform.Find("Canvas").Find("Panel").Find("TargetIngr").Find("foodReq01_img").Find("slot01").Find("TargetIngr1").gameObject.SetActive(true);
					GameObject.Find("Level").transform.Find("Canvas").Find("Panel").Find("TargetIngr").Find("foodReq02_img").Find("slot02").Find("TargetIngr2").gameObject.SetActive(true);
					GameObject.Find("Level").transform.Find("Canvas").Find("Panel").Find("TargetIngr").Find("foodReq03_img").Find("slot03").Find("TargetIngr3").gameObject.SetActive(true);
					GameObject.Find("Level").transform.Find("Canvas").Find("Panel").Find("TargetIngr").Find("foodReq04_img").Find("slot04").Find("TargetIngr4").gameObject.SetActive(true);
                    
					GameObject.Find("Level").transform.Find("Canvas").Find("Panel").Find("TargetIngr").Find("foodReq01_img").Find("check1").gameObject.SetActive(false);
					GameObject.Find("Level").transform.Find("Canvas").Find("Panel").Find("TargetIngr").Find("foodReq02_img").Find("check2").gameObject.SetActive(false);
					GameObject.Find("Level").transform.Find("Canvas").Find("Panel").Find("TargetIngr").Find("foodReq03_img").Find("check3").gameObject.SetActive(false);
					GameObject.Find("Level").transform.Find("Canvas").Find("Panel").Find("TargetIngr").Find("foodReq04_img").Find("check4").gameObject.SetActive(false);
               
				}
           
				// The fourth slot and its frame are hidden when the file asked for none of that
				// item.
				if (initialTargetCount [3] == 0) {
					Debug.Log ("Na disable na....si item4");
					ingr4.SetActive (false);
					ingr4par.SetActive (false);
				} else {
					ingr4.SetActive (true);
					ingr4par.SetActive (true);
				}
				

			}

            // The blocks panel is shown in addition to whatever the branches above enabled; the
            // score panel appears only when nothing else applies.
            if (targetBlocks > 0 )
            {
                blocksObject.SetActive(true);
            }
            else if (ingrCountTarget[0] == 0 && ingrCountTarget[1] == 0)
            {
                ingrObject.SetActive(false);
                blocksObject.SetActive(false);
                scoreTargetObject.SetActive(true);
            }
        
    }
   

    /// <summary>
    /// Resets the score, stars and all four target slots before LoadLevel, so values from the
    /// previous level cannot survive into a file that omits those lines. TargetBlocks is also
    /// zeroed before GenerateLevel counts the new blocks. The final WaitForPopup assignment runs
    /// InitLevel before this method returns.
    /// </summary>
    void PrepareGame()
    {
        
        Score = 0;
        stars = 0;

        moveID = 0;
        blocksObject.SetActive(false);
        ingrObject.SetActive(false);
        scoreTargetObject.SetActive(false);
        star1Anim.SetActive(false);
        star2Anim.SetActive(false);
        star3Anim.SetActive(false);
        collectItems[0] = CollectItems.None;
        collectItems[1] = CollectItems.None;
        collectItems[2] = CollectItems.None;
        collectItems[3] = CollectItems.None;

        ingrTarget[0] = Ingredients.None;
        ingrTarget[1] = Ingredients.None;
        ingrTarget[2] = Ingredients.None;
        ingrTarget[3] = Ingredients.None;

        ingrCountTarget[0] = 0;
        ingrCountTarget[1] = 0;
        ingrCountTarget[2] = 0;
        ingrCountTarget[3] = 0;
        // initialTargetCount gets a new array, while the other target arrays are cleared in place.
        initialTargetCount = new int[4];

        TargetBlocks = 0;

        PanelScript.instance.resetMaps();

        EnableMap(false);

        gameStats = "Prep";
        // The field is moved to the origin before squares are placed relative to
        // firstSquarePosition; AnimateField later slides it into place.
        GameField.position = Vector3.zero;

        firstSquarePosition = GameField.position;

        // Sized with the current maxCols and maxRows; a SIZE line in the level file replaces it.
        squaresArray = new Square[maxCols * maxRows];

        LoadLevel();
        THIS.gameStatus = GameState.WaitForPopup;
        
    }

    

	/// <summary>
	/// For each slot that still has a count, matches the destroyed object. A RED_ITEM matches when
	/// its color equals the slot's collect value minus 1, so collect value 3 matches color 2. An
	/// ingredient matches when its color equals 1000 plus the slot's ingredient value. Every
	/// matching slot is decremented, so one item counts twice if two slots share a value.
	/// </summary>
	public void CheckCollectedTarget(GameObject _item)
    {
        for (int j = 0; j < ingrCountTarget.Length; j++)
        {
            if (ingrCountTarget[j] > 0 && _item.GetComponent<Item>() != null)
            {
                if (_item.GetComponent<Item>().currentType == ItemsTypes.RED_ITEM)
                {
                    if (_item.GetComponent<Item>().color == ((int)collectItems[j] - 1))
                    {
						// A half-scale sprite copy on the UI layer stands in for the collected
						// item; StartAnimateIngredient destroys it.
						GameObject itemAway = new GameObject ();
                        itemAway.transform.position = _item.transform.position;
                        itemAway.transform.localScale = Vector3.one/2;

						SpriteRenderer rend = itemAway.AddComponent<SpriteRenderer> ();
                        rend.sprite = _item.GetComponent<Item>().items[_item.GetComponent<Item>().color];
						rend.sortingLayerName = "UI";
						rend.sortingOrder = 1;
                        StartCoroutine(StartAnimateIngredient(itemAway, j));
                    }
                }
                else if (_item.GetComponent<Item>().currentType == ItemsTypes.INGREDIENT)
                {
                    if (_item.GetComponent<Item>().color == (1000 + (int)ingrTarget[j]))
                    {
						GameObject itemAway = new GameObject ();
                        itemAway.transform.position = _item.transform.position;
                        itemAway.transform.localScale = Vector3.one/2;

						SpriteRenderer rend = itemAway.AddComponent<SpriteRenderer> ();
                        rend.sprite = _item.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;
						rend.sortingLayerName = "UI";
						rend.sortingOrder = 1;
                        StartCoroutine(StartAnimateIngredient(itemAway, j));
                    }
                }
            }
        }
        // For a square while blocks remain, the animation and decrement apply to slot 0 of
        // ingrCountTarget, not to TargetBlocks.
        if (targetBlocks > 0 && _item.GetComponent<Square>() != null)
        {
			GameObject itemAway = new GameObject ();
            itemAway.transform.position = _item.transform.position;
			SpriteRenderer rend = itemAway.AddComponent<SpriteRenderer> ();
            rend.sprite = _item.GetComponent<SpriteRenderer> ().sprite;
			rend.sortingLayerName = "UI";
			rend.sortingOrder = 1;
            StartCoroutine(StartAnimateIngredient(itemAway, 0));


        }
        // Plays on every call, whether or not any target matched.
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.destroy[0], .8f);
    }

	/// <summary>
	/// Returns the first effect whose renderer is disabled, marks it busy by enabling the renderer
	/// and schedules its release after one second; returns null when all 20 are busy.
	/// </summary>
	public GameObject GetExplFromPool(){
		for (int i = 0; i < itemExplPool.Length; i++) {
			if (itemExplPool [i].GetComponent<SpriteRenderer> ().enabled){
			} else {
                StartCoroutine(HideDelayed(itemExplPool[i]));
                itemExplPool[i].GetComponent<SpriteRenderer>().enabled = true;
                return itemExplPool [i];
			}
		}
		return null;
	}
    /// <summary>
    /// Resets the animator and hides the renderer after one scaled second, which makes the effect
    /// free again for GetExplFromPool.
    /// </summary>
    IEnumerator HideDelayed(GameObject effect) { 
        yield return new WaitForSeconds(1f);
        effect.GetComponent<Animator>().SetTrigger("stop");
        effect.GetComponent<Animator>().SetInteger("color", 10);
        effect.GetComponent<SpriteRenderer>().enabled = false;
    }

    IEnumerator StartAnimateIngredient(GameObject item, int i)
    {
        GameObject[] ingr = new GameObject[4];
        ingr[0] = ingrObject.transform.Find("foodReq01_img").gameObject;
        ingr[1] = ingrObject.transform.Find("foodReq02_img").gameObject;
        ingr[2] = ingrObject.transform.Find("foodReq03_img").gameObject;
        ingr[3] = ingrObject.transform.Find("foodReq04_img").gameObject;
        ingr[i].GetComponent<Animation>().Play("Deduct");
        if (ingrCountTarget[i] > 0)
        {
            ingrCountTarget[i]--;
        }
        Destroy(item);
        CheckWinLose();
        yield return new WaitForFixedUpdate();
    }

   /// <summary>
   /// When Limit has run out, an unmet objective or a score below star1 means GameOver; otherwise
   /// the level wins through PreWinAnimations. While Limit remains, only a met BLOCKS, COLLECT or
   /// INGREDIENT objective with score at least star1 wins, so a SCORE level can only win once Limit
   /// reaches zero. Example: a BLOCKS level at Limit 0 with no blocks left but Score 900 against
   /// star1 1000 goes to GameOver.
   /// </summary>
   public void  CheckWinLose()
    {

        // Mirrors the limit before it is clamped, so a negative Limit is copied here as it is.
        strTimeLeft = Limit;
        if (Limit <= 0) {
			bool gameOver = false;
			Limit = 0;
			if (THIS.target == Target.BLOCKS && THIS.TargetBlocks > 0) {
				gameOver = true;
			} else if (THIS.target == Target.COLLECT && (THIS.ingrCountTarget [0] > 0 || THIS.ingrCountTarget [1] > 0 || THIS.ingrCountTarget [2] > 0 || THIS.ingrCountTarget [3] > 0)) {
					
				gameOver = true;
			} else if (THIS.target == Target.INGREDIENT && (THIS.ingrCountTarget [0] > 0 || THIS.ingrCountTarget [1] > 0 || THIS.ingrCountTarget [2] > 0 || THIS.ingrCountTarget [3] > 0)) {
					
				gameOver = true;
			}

			if (Score < THIS.star1) {
				gameOver = true;
			
			}


			// Each call that reaches this point assigns the state again and so repeats the
			// setter's menu and sound actions.
			if (gameOver) {
				gameStatus = GameState.GameOver;
				
			}
			else {if (Score >= THIS.star1 && THIS.target == Target.SCORE) {
					gameStatus = GameState.PreWinAnimations;
				} else if (Score >= THIS.star1 && THIS.target == Target.BLOCKS && THIS.TargetBlocks <= 0) {
					gameStatus = GameState.PreWinAnimations;
				} else if (Score >= THIS.star1 && THIS.target == Target.COLLECT && (THIS.ingrCountTarget [0]<=0 && THIS.ingrCountTarget [1]<=0 && THIS.ingrCountTarget [2]<=0 && THIS.ingrCountTarget [3] <= 0)) {
					gameStatus = GameState.PreWinAnimations;
				} else if (Score >= THIS.star1 && THIS.target == Target.INGREDIENT && (THIS.ingrCountTarget [0]<=0 && THIS.ingrCountTarget [1]<=0 && THIS.ingrCountTarget [2]<=0 && THIS.ingrCountTarget [3] <= 0)) {
					gameStatus = GameState.PreWinAnimations;
				}
			}
		}
        else
        {
			// With the limit not yet used up the player can never lose here; the only outcome is
			// an early win.
			bool gameWin =false;

			if (THIS.target == Target.BLOCKS && THIS.TargetBlocks <= 0) {
				gameWin = true;
				 
			} else if (THIS.target == Target.COLLECT && (THIS.ingrCountTarget [0]<=0 && THIS.ingrCountTarget [1]<=0 && THIS.ingrCountTarget [2]<=0 && THIS.ingrCountTarget [3] <= 0)) {
				 
				gameWin = true;

			} else if (THIS.target == Target.INGREDIENT && (THIS.ingrCountTarget [0]<=0 && THIS.ingrCountTarget [1]<=0 && THIS.ingrCountTarget [2]<=0 && THIS.ingrCountTarget [3] <= 0)) {

				gameWin = true;
			}
			if (Score < THIS.star1) {
				gameWin = false;
			}

			if (gameWin) {

				gameStatus = GameState.PreWinAnimations;
			}
        }
    }


   
    /// <summary>
    /// Shows the label for three scaled seconds, then keeps the best results: stars under a key
    /// such as "Level.007.StarsCount" for level 7, and score under "Score7". Each is written only
    /// when it beats the stored value, which reads 0 when missing. Win is assigned last, after both
    /// are saved.
    /// </summary>
    IEnumerator PreWinAnimationsCor() { 
        GameObject.Find("Canvas").transform.Find("CompleteLabel").gameObject.SetActive(true); 
        yield return new WaitForSeconds(3f); 
        GameObject.Find("Canvas").transform.Find("CompleteLabel").gameObject.SetActive(false); 
		SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.complete[0]);
        if (PlayerPrefs.GetInt(string.Format("Level.{0:000}.StarsCount", currentLevel), 0) < stars)
        {
            PlayerPrefs.SetInt(string.Format("Level.{0:000}.StarsCount", currentLevel),stars);
        }
        if (Score > PlayerPrefs.GetInt("Score" + currentLevel))
        {
            PlayerPrefs.SetInt("Score" + currentLevel, Score);
        }
        gameStatus = GameState.Win; 
    }

    

    /// <summary>
    /// Entry point for returning to the map; the Map branch of the setter handles music and the
    /// camera.
    /// </summary>
    public void onMap()
    {
        gameStatus = GameState.Map;
    }

    /// <summary>
    /// Escape, checked while held, leaves the map for the "main" scene. During play, a press starts
    /// a drag or applies the selected booster to the item under the pointer, and a release ends the
    /// drag.
    /// </summary>
    void Update()
    {
		if (Input.GetKey (KeyCode.Escape)) {
			if (THIS.gameStatus == GameState.Map) {
				PlayerPrefs.SetInt ("isValidating", 0);
				Time.timeScale = 1;
				GameObject.Find ("CanvasGlobal").transform.Find ("BuyBoosters").gameObject.SetActive (false);
				GameObject.Find ("Music").SetActive (false);
				Application.LoadLevel ("main");
			
			}
        }
		
		if (THIS.gameStatus == GameState.Playing)
		{
			if (Input.GetMouseButtonDown(0))
			{
				// The hit test uses the collider at the pointer's world point and reads its Item
				// component.
				Collider2D col = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
				if (col != null)
				{

					Item item = col.gameObject.GetComponent<Item>();
					if (!THIS.DragBlocked && THIS.gameStatus == GameState.Playing)
					{
						// Items on either wire-block type cannot be dragged, but the booster
						// checks below still apply to them.
						if (item.square.type != SquareTypes.WIREBLOCK&&item.square.type != SquareTypes.WIREBLOCK1)
						{
							item.dragThis = true;
							item.mousePos = item.GetMousePosition();
							item.deltaPos = Vector3.zero;
						}
						// A booster applies only when exactly one of the three flags is set: 2
						// clears a column, 1 a row, and 3 every item of the tapped color. Each
						// then starts a cascade, turns the booster off and deducts one use.
						if (Boosters.instance.isBooster2 == true &&Boosters.instance.isBooster1 == false && Boosters.instance.isBooster3 == false)
						{
							item.dragThis = false;
							item.SepStats = "VERTICAL";
							item.DestroyVertical();
							item.dragThis = false;
							StartCoroutine(FallingDown());
							Boosters.instance.disableBooster();
							Boosters.instance.deductBooster(2);
						}
						if (Boosters.instance.isBooster1 == true && Boosters.instance.isBooster2 == false && Boosters.instance.isBooster3 == false) 
						{
							item.dragThis = false;
							item.SepStats = "HORIZONTAL";
							item.DestroyHorizontal();
							item.dragThis = false;
							StartCoroutine(FallingDown());
							
							//Booster back end function
							
							Boosters.instance.disableBooster();
							Boosters.instance.deductBooster(1);
						}
						
						if (Boosters.instance.isBooster3 == true && Boosters.instance.isBooster2 == false && Boosters.instance.isBooster1 == false) 
						{
							item.dragThis = false;
							item.DestroyColor(item.color);	
							item.dragThis = false;
							StartCoroutine(FallingDown());
							Boosters.instance.disableBooster();
							Boosters.instance.deductBooster(3);
						}
						
						
						
						

					}
				}
			} else if (Input.GetMouseButtonUp(0))
			{
				// Release clears the drag on whichever item is under the pointer now, which may
				// differ from the one pressed.
				Collider2D col = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
				if (col != null)
				{
					Item item = col.gameObject.GetComponent<Item>();
					item.dragThis = false;
					item.switchDirection = Vector3.zero;
				}
			}



			// Space forces the reshuffle that normally follows when no move is possible.
			if (Input.GetKeyDown(KeyCode.Space))
			{
				NoMatches();
			}
		}
    }

    /// <summary>
    /// Returns "Map" only in the Map state and an empty string in every other state.
    /// </summary>
    public string getSts()
    {
        string result = string.Empty;

        if (gameStatus == GameState.Map)
        {
            result = "Map";
        }
        else
        {
            result = string.Empty;
        }

        return result;
    }


    /// <summary>
    /// Ticks once per scaled second: while Playing on a time-limited level it decrements Limit and
    /// rechecks the outcome, so a limit of 60 reaches 0 after 60 seconds of play. It ends only when
    /// the state becomes Map; Pause suspends it, since time scale 0 stops WaitForSeconds.
    /// </summary>
    internal IEnumerator TimeTick()
    {
		while (true) {
			if (gameStatus == GameState.Playing && Instance.limitType == LIMIT.TIME) {
				THIS.Limit--;
				CheckWinLose ();
			}
			if (gameStatus == GameState.Map) {
				yield break;
			}
			yield return new WaitForSeconds (1);
		}
    }

    /// <summary>
    /// Creates squares row by row into squaresArray, then slides the field in and starts
    /// CheckFallingAtStart, which waits for items to settle before the first cascade. For a 9x9
    /// board the target position is about (-3.27, 3.27).
    /// </summary>
    void GenerateLevel()
    {

        bool chessColor = false;
        Vector3 pos = new Vector3(-maxCols / 2.75f, maxRows / 2.75f, -10f);
        for (int row = 0; row < maxRows; row++)
        {
            for (int col = 0; col < maxCols; col++)
            {
                CreateSquare(col, row, chessColor);
                chessColor = !chessColor;
                
            }
        }
        AnimateField(pos);
        StartCoroutine(CheckFallingAtStart());
    }

    /// <summary>
    /// Builds a legacy clip at run time: x starts 15 units to the right, overshoots to 0.2 left of
    /// the target at 0.7 s and settles at 0.8 s; y holds steady, 0.3 higher on ingredient levels.
    /// At 1 s an event calls EndAnimGamField on the field. AddClip replaces the earlier "appear"
    /// clip of the same name.
    /// </summary>
    void AnimateField(Vector3 pos)
    {
        float offsetY = 0;
        if (target == Target.INGREDIENT)
        {
            offsetY = 0.3f;
        }
       Animation anim = GameField.GetComponent<Animation>();
        AnimationClip clip = new AnimationClip();
        AnimationCurve curveX = new AnimationCurve(new Keyframe(0, pos.x + 15f), new Keyframe(0.7f, pos.x - 0.2f), new Keyframe(0.8f, pos.x));

		AnimationCurve curveY = new AnimationCurve(new Keyframe(0, pos.y + offsetY), new Keyframe(1, (pos.y + offsetY)));
        clip.legacy = true;
		clip.SetCurve("", typeof(Transform), "localPosition.x", curveX);
		clip.SetCurve("", typeof(Transform), "localPosition.y", curveY);
        AnimationEvent evt = new AnimationEvent();
        evt.time = 1f;
        evt.functionName = "EndAnimGamField";
        clip.AddEvent(evt);
        anim.AddClip(clip, "appear");
        anim.Play("appear");
		// Places the field at the clip's first key at once, so it does not show at the target
		// position before the animation starts.
		GameField.transform.position = new Vector2(pos.x+15f,pos.y+offsetY);
        
    }

    /// <summary>
    /// Places the square at (col * squareWidth, -row * squareHeight) from firstSquarePosition; with
    /// the default 1.2 sizes, col 2, row 1 lands at (2.4, -1.2). An EMPTY1 cell only swaps the
    /// sprite, keeps type EMPTY and gets no obstacles, because none of the branches below match it.
    /// A NONE cell is hidden. A BLOCK cell gains a block child and raises TargetBlocks.
    /// </summary>
    void CreateSquare(int col, int row, bool chessColor = false)
    {
        GameObject square = Instantiate(squarePrefab, firstSquarePosition + new Vector2(col * squareWidth, -row * squareHeight), Quaternion.identity) as GameObject;
       
        if (levelSquaresFile[row * maxCols + col].block == SquareTypes.EMPTY1)
        {
			 square.GetComponent<SpriteRenderer> ().sprite = squareSprite1;
			
            
        }
        square.transform.SetParent(GameField);
        square.transform.localPosition = firstSquarePosition + new Vector2(col * squareWidth, -row * squareHeight);
        squaresArray[row * maxCols + col] = square.GetComponent<Square>();
        square.GetComponent<Square>().row = row;
        square.GetComponent<Square>().col = col;
        square.GetComponent<Square>().type = SquareTypes.EMPTY;

        if (levelSquaresFile[row * maxCols + col].block == SquareTypes.EMPTY)
        {
            CreateObstacles(col, row, square, SquareTypes.NONE);
        }
        else if (levelSquaresFile[row * maxCols + col].block == SquareTypes.NONE)
        {
            square.GetComponent<SpriteRenderer>().enabled = false;
            square.GetComponent<Square>().type = SquareTypes.NONE;
        }
        else if (levelSquaresFile[row * maxCols + col].block == SquareTypes.BLOCK)
        {
            GameObject block = Instantiate(blockPrefab, firstSquarePosition + new Vector2(col * squareWidth, -row * squareHeight), Quaternion.identity) as GameObject;
            block.transform.SetParent(square.transform);
            // The small negative z puts the block just in front of its square.
            block.transform.localPosition = new Vector3(0f, 0f, -0.01f);
            square.GetComponent<Square>().block.Add(block);
            square.GetComponent<Square>().type = SquareTypes.BLOCK;
            TargetBlocks++;
            CreateObstacles(col, row, square, SquareTypes.NONE);
        }


    }

    /// <summary>
    /// With type NONE, the obstacle is read from the level file; any other type forces that
    /// obstacle. The square's type is overwritten, so a BLOCK cell that also has a wire ends up
    /// typed as a wire block while its block list holds both objects.
    /// </summary>
    void CreateObstacles(int col, int row, GameObject square, SquareTypes type)
    {

        if ((levelSquaresFile[row * maxCols + col].obstacle == SquareTypes.WIREBLOCK && type == SquareTypes.NONE)
            || type == SquareTypes.WIREBLOCK)
        {
            GameObject wire = Instantiate(wireBlockPrefab, firstSquarePosition + new Vector2(col * squareWidth, -row * squareHeight), Quaternion.identity) as GameObject;
            wire.transform.SetParent(square.transform);
            wire.transform.localPosition = new Vector3(0f, 0f, -0.5f);
            square.GetComponent<Square>().block.Add(wire);
            square.GetComponent<Square>().type = SquareTypes.WIREBLOCK;
			// The wire sits at z -0.5 with sorting order 3, so it draws over items and blocks.
			wire.GetComponent<SpriteRenderer> ().sortingOrder=3;
			}
		else if ((levelSquaresFile[row * maxCols + col].obstacle == SquareTypes.WIREBLOCK1 && type == SquareTypes.NONE)
			||  type == SquareTypes.WIREBLOCK1)
		{
			GameObject wire = Instantiate(wireBlockPrefab1, firstSquarePosition + new Vector2(col * squareWidth, -row * squareHeight), Quaternion.identity) as GameObject;
			wire.transform.SetParent(square.transform);
			wire.transform.localPosition = new Vector3(0f, 0f, -0.5f);
			square.GetComponent<Square>().block.Add(wire);
			square.GetComponent<Square>().type = SquareTypes.WIREBLOCK1;
			wire.GetComponent<SpriteRenderer> ().sortingOrder=3;
		}
        else if ((levelSquaresFile[row * maxCols + col].obstacle == SquareTypes.SOLIDBLOCK && type == SquareTypes.NONE)
                || type == SquareTypes.SOLIDBLOCK)
        {
            GameObject solid = Instantiate(solidBlockPrefab, firstSquarePosition + new Vector2(col * squareWidth, -row * squareHeight), Quaternion.identity) as GameObject;
            solid.transform.SetParent(square.transform);
            solid.transform.localPosition = new Vector3(0f, 0f, -0.5f);
			solid.GetComponent<SpriteRenderer> ().sortingOrder=3;
            square.GetComponent<Square>().block.Add(solid);
            square.GetComponent<Square>().type = SquareTypes.SOLIDBLOCK;

        }
    }

    /// <summary>
    /// Walks each column from the bottom row upward and fills every playable, enterable square that
    /// has no item. When falling is true, squares under a solid obstacle are skipped; when false,
    /// as in RegenMatches, they are filled too.
    /// </summary>
    void GenerateNewItems(bool falling = true)
    {
        for (int col = 0; col < maxCols; col++)
        {
            for (int row = maxRows - 1; row >= 0; row--)
            {
                Square square = GetSquare(col, row);
                if (square != null && !square.IsNone() && square.CanGoInto() && square.item == null)
                {
                    if ((square.item == null && !square.IsHaveSolidAbove()) || !falling)
                    {
                        square.GenItem(falling);
                    }
                }
            }
        }
    }

    public void NoMatches()
    {
        StartCoroutine(NoMatchesCor());
    }

    /// <summary>
    /// Does nothing outside Playing. Otherwise it shows the banner and sets RegenLevel, so
    /// ReGenLevel removes the items without effects one second later; RegenMatches then returns the
    /// state to Playing.
    /// </summary>
    IEnumerator NoMatchesCor()
    {
        if (gameStatus == GameState.Playing)
        {
            SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.noMatch);
            GameObject.Find("Canvas").transform.Find("NoMoreMatches").gameObject.SetActive(true);
            gameStatus = GameState.RegenLevel;
            yield return new WaitForSeconds(1);
            ReGenLevel();
        }
    }

    /// <summary>
    /// Drag stays blocked until RegenMatches finishes. In Playing nothing is destroyed, in
    /// RegenLevel items vanish smoothly, and in any other state they are destroyed with effects.
    /// </summary>
    public void ReGenLevel()
    {
        itemsHided = false;
        DragBlocked = true;
        if (gameStatus != GameState.Playing && gameStatus != GameState.RegenLevel)
        {
            DestroyItems(false);
        }
        else if (gameStatus == GameState.RegenLevel)
        {
            DestroyItems(true);
        }
        StartCoroutine(RegenMatches(false));
    }

    /// <summary>
    /// With onlyFalling, no items are generated, the shared onlyFalling flag is raised, and drag is
    /// not unblocked here. Every match already on the board is then recolored, and the search
    /// repeats until GetMatches finds none.
    /// </summary>
    IEnumerator RegenMatches(bool onlyFalling = false)
    {
        if (gameStatus == GameState.RegenLevel)
        {
            yield return new WaitForSeconds(0.5f);
        }
        if (!onlyFalling)
        {
            GenerateNewItems(false);
        }
        else
        {
            THIS.onlyFalling = true;
        }
        yield return new WaitForFixedUpdate();

        List<List<Item>> combs = GetMatches();
        do
        {
            foreach (List<Item> comb in combs)
            {
                int colorOffset = 0;
                foreach (Item item in comb)
                {
                    // Each item in a group asks for its color plus its position in the group:
                    // three items of color 2 request colors 2, 3 and 4.
                    item.GenColor(item.color + colorOffset, false);
                    colorOffset++;
                }
            }
            combs = GetMatches();
        } while (combs.Count > 0);

        yield return new WaitForFixedUpdate();
        if (!onlyFalling)
        {
            DragBlocked = false;
        }
        THIS.onlyFalling = false;
        if (gameStatus == GameState.RegenLevel)
        {
            gameStatus = GameState.Playing;
        }
    }

    /// <summary>
    /// Picks count distinct RED_ITEMs whose type is not about to change. count must not exceed the
    /// number of such items, because the loop ends only once that many different items are found.
    /// </summary>
    public List<Item> GetRandomItems(int count)
    {
        List<Item> allItems = new List<Item>();
        List<Item> result = new List<Item>();
        GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
        foreach (GameObject item in items)
        {
            if (item.GetComponent<Item>().currentType == item.GetComponent<Item>().nextType && item.GetComponent<Item>().currentType == ItemsTypes.RED_ITEM)
            {
                allItems.Add(item.GetComponent<Item>());
            }
        }
        while (result.Count < count)
        {
            Item item = allItems[UnityEngine.Random.Range(0, allItems.Count)];
            if (result.IndexOf(item) < 0)
            {
                result.Add(item);
            }
        }

        return result;
    }

    /// <summary>
    /// Collects every tagged item whose current type is anything but RED_ITEM.
    /// </summary>
    List<Item> GetAllExtraItems()
    {
        List<Item> result = new List<Item>();
        GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
        foreach (GameObject item in items)
        {
            if(item.GetComponent<Item>().currentType!=ItemsTypes.RED_ITEM)
            {
                result.Add(item.GetComponent<Item>());
            }
        }

        return result;
    }

    /// <summary>
    /// Ingredient items are encoded as color 1000 plus the ingredient value of slot i.
    /// </summary>
    public List<Item> GetIngredients(int i)
    {
        List<Item> result = new List<Item>();
        GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
        foreach (GameObject item in items)
        {
            if (item.GetComponent<Item>().currentType==ItemsTypes.INGREDIENT && item.GetComponent<Item>().color == (1000 + (int)THIS.ingrTarget[i]))
            {
                result.Add(item.GetComponent<Item>());
            }
        }

        return result;
    }

    /// <summary>
    /// With effects, each item goes through DestroyItem; without, through SmoothDestroy.
    /// </summary>
    public void DestroyItems(bool withoutEffects = false)
    {
        GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
        foreach (GameObject item in items)
        {
            if (item != null)
            {
                if (!withoutEffects)
                {
                    item.GetComponent<Item>().DestroyItem(false, "", false);
                }
                else
                {
                    item.GetComponent<Item>().SmoothDestroy();
                }
            }
        }
    }

    /// <summary>
    /// Waits 0.2 scaled seconds and then starts a full FallingDown cascade.
    /// </summary>
    public IEnumerator FindMatchDelay()
    {
       yield return new WaitForSeconds(0.2f); 
        THIS.FindMatches();
    }

    public void FindMatches()
    {
        StartCoroutine(FallingDown());
        
    }
    private List<List<Item>> newCombines;
    /// <summary>
    /// Visits the columns left to right and each column top to bottom, skipping squares whose item
    /// an earlier search already counted. FindMatchesAround records visited items in the shared
    /// countedSquares table, so each item belongs to at most one returned group. Groups smaller
    /// than matches are dropped.
    /// </summary>
    public List<List<Item>> GetMatches(FindSeparating separating = FindSeparating.NONE, int matches = 3)
    {
			newCombines = new List<List<Item>> ();
			countedSquares = new Hashtable ();

			for (int col = 0; col < maxCols; col++) {
				for (int row = 0; row < maxRows; row++) {
					if (GetSquare (col, row) != null && !countedSquares.ContainsValue (GetSquare (col, row).item)) {
						List<Item> newCombine = GetSquare (col, row).FindMatchesAround (separating, matches, countedSquares);
						if (newCombine.Count >= matches) {
							newCombines.Add (newCombine);
						}
					}
				}
			}
			return newCombines;
    }
	/// <summary>
	/// Appends to the newCombines list created by the last GetMatches call, using its own counted
	/// table, then raises matchesGot so FallingDown can stop waiting.
	/// </summary>
	private IEnumerator GetMatchesCor(FindSeparating separating = FindSeparating.NONE, int matches = 3, bool Smooth = true)
	{
		Hashtable countedSquares = new Hashtable ();
		for (int col = 0; col < maxCols; col++)
		{
			for (int row = 0; row < maxRows; row++)
			{
				if (GetSquare (col, row) != null && !countedSquares.ContainsValue (GetSquare (col, row).item))
				{
					List<Item> newCombine = GetSquare (col, row).FindMatchesAround (separating, matches, countedSquares);
					if (newCombine.Count >= matches) {
						newCombines.Add (newCombine);
		
					} 
				
				}
			}
		}
		
		matchesGot = true;
		yield return new WaitForFixedUpdate ();
	}
			
	/// <summary>
	/// Polls every 0.1 s until no item is falling, then starts the first cascade so matches from
	/// the initial fill are resolved.
	/// </summary>
	private IEnumerator CheckFallingAtStart()
	{
		yield return new WaitForSeconds(.1f);
		while (!IsAllItemsFallDown())
		{
			yield return new WaitForSeconds(0.1f);
		}
		FindMatches ();
	}
	/// <summary>
	/// Returns true at the first item whose square has a vertical match of more than two, recording
	/// that item as lastDraggedItem only when none is set.
	/// </summary>
	public bool CheckExtraPackage(List<List<Item>> rowItems){
		foreach(List<Item> verticalItems in rowItems){
			foreach(Item item in verticalItems){
				if (item.square.FindMatchesAround (FindSeparating.VERTICAL, 3).Count >2) {
					if(THIS.lastDraggedItem==null)
						THIS.lastDraggedItem = item;
					return true;
				}
			}
		}
		return false;
	}
    /// <summary>
    /// Each pass of the loop destroys the matched groups and the queued items, waits for their
    /// animations, drops items, queues bottom-row ingredients, generates new items and waits for
    /// the falls to finish. The loop ends when a pass leaves no matches, no item next to an empty
    /// square and no queued items. Afterwards strays are removed, the outcome is checked, drag is
    /// unblocked and the hint search restarts.
    /// </summary>
    IEnumerator FallingDown()
    {
        bool nearEmptySquareDetected = false;
        int combo = 0;
        // Hints are switched off for the whole cascade; this method does not switch them back on.
        AI.THIS.allowShowTip = false;
        foreach(Item item in GetItems ()){
		if(item!=null)
            		item.anim.StopPlayback ();
	 }
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            combinedItems.Clear();
            combinedItems = GetMatches();
		StartCoroutine(GetMatchesCor ());
        while(!matchesGot){
            yield return new WaitForFixedUpdate();
        }
        combinedItems = newCombines;
        matchesGot = false;
			if (combinedItems.Count > 0){
                // combo counts the passes that found at least one group.
                combo++;
            }
				

            foreach (List<Item> destroyItems in combinedItems)
            {
				THIS.CheckExtraPackage (GetMatches (FindSeparating.HORIZONTAL, 3));
                    for (int i = 0; i < destroyItems.Count; i++)
                    {
                        // Special items are destroyed 0.1 s apart, while plain RED_ITEMs are
                        // destroyed with no wait.
                        if (destroyItems[i].currentType != ItemsTypes.RED_ITEM)
                        {
                            yield return new WaitForSeconds(0.1f);
                        }
                        destroyItems[i].DestroyItem(true, "", false);
                    }
            }
            foreach (Item item in destroyAnyway)
            {
                item.DestroyItem(true, "", true);
            }
            destroyAnyway.Clear();
            if (lastDraggedItem != null)
            {
                if (lastDraggedItem.nextType != ItemsTypes.RED_ITEM)
                {
                    yield return new WaitForSeconds(0.5f);
                }
                lastDraggedItem = null;

            }

            // Waits until every destroying item has finished its animation before anything falls
            // into the freed squares.
            while (!IsAllDestroyFinished())
            {
                yield return new WaitForSeconds(0.1f);
            }
            // Repeats the bottom-up FallOut sweep 20 times, so an item can drop through several
            // empty squares in one pass.
            for (int w = 0; w < 20; w++)
            {
                for (int col = 0; col < maxCols; col++)
                {
                    for (int row = maxRows - 1; row >= 0; row--)
                    {
                        if (GetSquare(col, row) != null)
                        {
                            GetSquare(col, row).FallOut();
                        }
                    }
                }
            }

            // The extra 0.2 s wait is skipped right after a pass that found items next to empty
            // squares.
            if (!nearEmptySquareDetected)
            {
                yield return new WaitForSeconds(0.2f);
            }
            // Queues ingredients resting on the bottom row; they are destroyed by the
            // destroyAnyway loop of the next pass.
            CheckIngredient();
            for (int col = 0; col < maxCols; col++)
            {
                for (int row = maxRows - 1; row >= 0; row--)
                {
                    if (GetSquare(col, row) != null && !GetSquare(col, row).IsNone() && GetSquare(col, row).item != null)
                    {
                        GetSquare(col, row).item.StartFalling();
                    }
                }
            }


            yield return new WaitForSeconds(0.2f);

            GenerateNewItems(true);
		// Runs with onlyFalling set, so new items that happen to form matches are recolored rather
		// than left for the next pass.
		StartCoroutine(RegenMatches(true));

            yield return new WaitForSeconds(0.1f);
            while (!IsAllItemsFallDown())
            {
                yield return new WaitForSeconds(0.1f);
            }

            nearEmptySquareDetected = false;
            for (int col = 0; col < maxCols; col++)
            {
                for (int row = maxRows - 1; row >= 0; row--)
                {
                    if (GetSquare(col, row) != null && !GetSquare(col, row).IsNone() && GetSquare(col, row).item != null && GetSquare(col, row).item.GetNearEmptySquares())
                    {
                        nearEmptySquareDetected = true;
                    }
                }
            }
		StartCoroutine(GetMatchesCor ());
            while(!matchesGot){
                yield return new WaitForFixedUpdate();
            }
            matchesGot = false;

            // Items still queued force another pass even when no match is on the board.
            if (destroyAnyway.Count > 0)
            {
                nearEmptySquareDetected = true;
            }
            if (GetMatches().Count <= 0 && !nearEmptySquareDetected)
            {
                break;
            }
            


        }
           
		// Removes items that their own square no longer points to; GetItems can return nulls,
		// hence the check.
		foreach(Item item in GetItems ()){
			if (item!=null&&item!=item.square.item)
				Destroy(item.gameObject);
		}
        if (gameStatus == GameState.Playing)
        THIS.CheckWinLose();

        // Three or more passes with matches show one random praise word with its sound.
        if (combo > 2 && gameStatus == GameState.Playing)
        {
            int gratz = UnityEngine.Random.Range(0, gratzWords.Length);
            gratzWords[gratz].SetActive(true);
            SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.gratzWords[gratz]);
            combo = 0;
        }
        DragBlocked = false;
        if (gameStatus == GameState.Playing)
        {
            StartCoroutine(AI.THIS.CheckPossibleCombines());
        }

    }

    /// <summary>
    /// Unsafe mode returns null past the last row or column. Safe mode clamps each coordinate to
    /// the board: on a 9x9 board, (9, 4) reads (8, 4) and (-1, 4) reads (0, 4).
    /// </summary>
    public Square GetSquare(int col, int row, bool safe = false)
    {
        if (!safe) //выход за массив
        {
            if (row >= maxRows || col >= maxCols)
            {
                return null;
            }
            else
            {
                return squaresArray[row * maxCols + col];
            }
        }
        else
        {
            if (row >= maxRows)
            {
                row = maxRows - 1;
            }
            else if (row < 0)
            {
                row = 0;
            }
            if (col >= maxCols)
            {
                col = maxCols - 1;
            }
            else if (col < 0)
            {
                col = 0;
            }
            return squaresArray[row * maxCols + col];
        }
    }

    /// <summary>
    /// False while any tagged object lacks an Item or any item is still destroying with its
    /// animation unfinished.
    /// </summary>
    bool IsAllDestroyFinished()
    {
        GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
        foreach (GameObject curItem in items)
        {
            Item item = curItem.GetComponent<Item>();
            if (item == null)
            {
                return false;
            }
            if (item.destroying && !item.animationFinished)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Always true during PreWinAnimations, so the waiting loops in the cascade end once the level
    /// is won.
    /// </summary>
    bool IsAllItemsFallDown()
    {
        if (gameStatus==GameState.PreWinAnimations)
        {
            return true;
        }
        GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
        foreach (GameObject curItem in items)
        {
            Item item = curItem.GetComponent<Item>();
            if (item == null)
            {
                return false;
            }
            if (item.falling)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns grid coordinates, (col, row), not world positions.
    /// </summary>
    public Vector2 GetPosition(Item item)
    {
        return GetPosition(item.square);
    }
    public Vector2 GetPosition(Square square)
    {
        return new Vector2(square.col, square.row);
    }
    /// <summary>
    /// Uses clamped lookups, so an out-of-range row reads the nearest edge row; entries can be null
    /// for empty squares.
    /// </summary>
    public List<Item> GetRow(int row)
    {
        List<Item> s = new List<Item>();
        for (int i = 0; i < maxCols; i++)
        {
            s.Add(GetSquare(i, row, true).item);
        }
        return s;
    }
    public List<Item> GetColumn(int col)
    {
        List<Item> s = new List<Item>();
        for (int i = 0; i < maxRows; i++)
        {
            s.Add(GetSquare(col, i, true).item);
        }
        return s;
    }

    /// <summary>
    /// Only squares that report a destroyable obstacle are returned, in row order.
    /// </summary>
    public List<Square> GetColumnSquaresObstacles(int col)
    {
        List<Square> s = new List<Square>();
        for (int i = 0; i < maxRows; i++)
        {
            if (GetSquare(col, i, true).IsHaveDestroybleObstacle())
            {
                s.Add(GetSquare(col, i, true));
            }
        }
        return s;
    }

    public List<Square> GetRowSquaresObstacles(int row)
    {
        List<Square> s = new List<Square>();
        for (int i = 0; i < maxCols; i++)
        {
            if (GetSquare(i, row, true).IsHaveDestroybleObstacle())
            {
                s.Add(GetSquare(i, row, true));
            }
        }
        return s;
    }

    /// <summary>
    /// Returns all nine cells of the 3x3 block, centre included, through clamped lookups, so cells
    /// repeat at edges. For the square at (0, 0) the list holds its own item four times, (1, 0) and
    /// (0, 1) twice each, and (1, 1) once.
    /// </summary>
    public List<Item> GetItemsAround(Square square)
    {
        int x = square.col;
        int y = square.row;
        List<Item> result = new List<Item>();
        for (int i = y - 1; i <= y + 1; i++)
        {
            for (int j = x - 1; j <= x + 1; j++)
            {
                result.Add(GetSquare(j, i, true).item);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the four orthogonal neighbors, optionally only of one color (color -1 takes any).
    /// Each neighbor's item is read for its color, so all four must hold an item. On an edge, the
    /// clamp yields the square's own item in place of the missing neighbor.
    /// </summary>
    public List<Item> GetItemsCross(Square square, List<Item> exceptList = null, int color = -1)
    {
        if (exceptList == null)
        {
            exceptList = new List<Item>();
        }
        int x = square.col;
        int y = square.row;
        List<Item> result = new List<Item>();
        Item item;
        item = GetSquare(x - 1, y, true).item;
        // IndexOf gives -1 when the item is not in exceptList.
        if (exceptList.IndexOf(item) <= -1)
        {
            if (item.color == color || color == -1)
            {
                result.Add(item);
            }
        }
        item = GetSquare(x + 1, y, true).item;
        if (exceptList.IndexOf(item) <= -1)
        {
            if (item.color == color || color == -1)
            {
                result.Add(item);
            }
        }
        item = GetSquare(x, y - 1, true).item;
        if (exceptList.IndexOf(item) <= -1)
        {
            if (item.color == color || color == -1)
            {
                result.Add(item);
            }
        }
        item = GetSquare(x, y + 1, true).item;
        if (exceptList.IndexOf(item) <= -1)
        {
            if (item.color == color || color == -1)
            {
                result.Add(item);
            }
        }
        return result;
    }

    /// <summary>
    /// Row-major list of every square's item; empty squares add null entries.
    /// </summary>
    public List<Item> GetItems()
    {
        List<Item> items = new List<Item>();
        for (int row = 0; row < maxRows; row++)
        {
            for (int col = 0; col < maxCols; col++)
            {
                if (GetSquare(col, row) != null)
                {
                    items.Add(GetSquare(col, row, true).item);
                }
            }
        }
        return items;
    }

    /// <summary>
    /// Marks every item of color p with the next type; items marked RED_ITEM are also queued for
    /// the next cascade pass.
    /// </summary>
    public void SetTypeByColor(int p, ItemsTypes nextType)
    {
		GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
		foreach (GameObject item in items)
		{
            if (item.GetComponent<Item>().color == p)
            {
                item.GetComponent<Item>().nextType = nextType;
                if (nextType == ItemsTypes.RED_ITEM)
                {
                    destroyAnyway.Add(item.GetComponent<Item>());
                }
            }
        }
    }

    /// <summary>
    /// Ingredients on the lowest playable square of a column are queued, which removes them on the
    /// next cascade pass.
    /// </summary>
    public void CheckIngredient()
    {
        List<Square> bottomRow = GetBottomRow();
        foreach (Square square in bottomRow)
        {
            if (square.item != null && square.item.currentType == ItemsTypes.INGREDIENT)
            {
                destroyAnyway.Add(square.item);
            }
        }
    }

    /// <summary>
    /// For each column, scans from the bottom row upward and takes the first square whose type is
    /// not NONE; a column made only of NONE squares adds nothing.
    /// </summary>
    public List<Square> GetBottomRow()
    {
        List<Square> result = new List<Square>();
        for (int col = 0; col < maxCols; col++)
        {
            for (int row = maxRows - 1; row >= 0; row--)
            {
                Square square = GetSquare(col, row, true);
                if (square.type != SquareTypes.NONE)
                {
                    result.Add(square);
                    break;

                }
            }
        }
        return result;
    }

    IEnumerator StartIdleCor()
    {
        for (int col = 0; col < maxCols; col++)
        {
            for (int row = 0; row < maxRows; row++)
            {
                if (GetSquare(col, row, true).item != null)
                {
                    GetSquare(col, row, true).item.StartIdleAnim();
                }
            }
            
        }
        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// The stripe effect is rotated 90 degrees for a vertical clear and destroyed after one second.
    /// </summary>
    public void StrippedShow(GameObject obj, bool horizontal)
    {
        GameObject stripes = Instantiate(stripesEffect, obj.transform.position, Quaternion.identity) as GameObject;
        if (!horizontal)
        {
            stripes.transform.Rotate(Vector3.back, 90f);
        }
        Destroy(stripes, 1f);
    }

    /// <summary>
    /// The score and stars are updated even when popups are off. A color index beyond the color
    /// arrays keeps the prefab's colors, and the popup is destroyed after 0.3 s.
    /// </summary>
    public void PopupScore(int value,Vector3 pos,int color)
    {
        Score += value;
        CheckStars();
        if (showPopupScores)
        {
            Transform parentCanvas = GameObject.Find("CanvasScore").transform;
            GameObject popup = Instantiate(popupScore, pos, Quaternion.identity) as GameObject;
            popup.transform.GetComponentInChildren<Text>().text = "" + value;
            if (color <= scoresColors.Length - 1)
            {
                popup.transform.GetComponentInChildren<Text>().color = scoresColors[color];
                popup.transform.GetComponentInChildren<Outline>().effectColor = scoresColorsOutline[color];
            }
            popup.transform.SetParent(parentCanvas);
            popup.transform.localScale = Vector3.one / 1.5f;
            Destroy(popup, .3f);
        }
    }

    /// <summary>
    /// Stars come from the integer share of the limit left: with a starting limit of 30, Limit 5
    /// gives 16 percent and 1 star, 7 gives 23 and 2 stars, 13 gives 43 and 3 stars. Percentages of
    /// exactly 20, from 30 to 40 and exactly 40 leave stars unchanged. The star animations follow
    /// the score thresholds, and each sound plays only when its animation first becomes active.
    /// </summary>
    void CheckStars()
    {
        int percent = 100 * Limit / StartingTimeLimit;
        if (percent < 20)
        {
            stars = 1;
        }

        if (percent > 20 &&  percent < 30)
        {
            stars = 2;
        }

        if (percent > 40)
        {
            stars = 3;
        }


        if (Score >= star1)
        {
            if (!star1Anim.activeSelf)
            {
                SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.getStarIngr);
            }
            star1Anim.SetActive(true);
        }
        if (Score >= star2)
        {
            if (!star2Anim.activeSelf)
            {
                SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.getStarIngr);
            }
            star2Anim.SetActive(true);
        }
        if (Score >= star3)
        {
            if (!star3Anim.activeSelf)
            {
                SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.getStarIngr);
            }
            star3Anim.SetActive(true);
        }
    }


    public void LoadLiveFromLocal(int lifes)
    {
    
        // Reads the text asset "Lifes/" plus the number through the same parser as level files, so
        // its lines use the same keywords.
        TextAsset ta = Resources.Load("Lifes/" + lifes) as TextAsset;
        
        if (ta == null)
            ta = Resources.Load("Lifes/" + lifes) as TextAsset;
        
        	ProcessGameDataFromString(ta.text);
    }
    public bool levelLoaded;
    /// <summary>
    /// Visited-item table shared between GetMatches and FindMatchesAround; it is replaced on each
    /// GetMatches call.
    /// </summary>
    public Hashtable countedSquares;
    /// <summary>
    /// Loads the text asset named after the level number, for example "Levels/5", and raises
    /// levelLoaded once parsing has ended.
    /// </summary>
    public void LoadDataFromLocal(int currentLevel)
    {
        // hack because the editor has a false cache!
        levelLoaded = false;
        TextAsset ta = Resources.Load("Levels/" + currentLevel) as TextAsset;
        if (ta == null)
            ta = Resources.Load("Levels/" + currentLevel) as TextAsset;
        ProcessGameDataFromString(ta.text);
    }

    /// <summary>
    /// Splits on newline and drops empty lines. Keyword lines set the settings; every other line is
    /// a grid row stored at row currentLine, so rows must appear in top-to-bottom order. SIZE must
    /// come before any grid row because it reallocates and resets levelSquaresFile.
    /// </summary>
    private void ProcessGameDataFromString(string mapText)
    {
        string[] lines = mapText.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

        int currentLine = 0;
        foreach(string curLine in lines)
        {
            if (curLine.StartsWith("MODE"))
            {
                string l = curLine.Replace("MODE", "").Trim();
                // The number after MODE is cast straight to Target; it must come before COLLECT
                // ITEMS, which reads target.
                target = (Target) int.Parse(l);
            }
            else if (curLine.StartsWith("SIZE "))
            {
                string l = curLine.Replace("SIZE", "").Trim();
                string[] data = l.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);

                    // "SIZE 8/9" gives 8 columns and 9 rows: 72 cells, each reset to EMPTY with no
                    // obstacle.
                    maxCols = int.Parse(data[0]);
                    maxRows = int.Parse(data[1]);

                    squaresArray = new Square[maxCols * maxRows];
                    levelSquaresFile = new SquareBlocks[maxRows * maxCols];
                    for (int j = 0; j < levelSquaresFile.Length; j++)
                    {
                        SquareBlocks sb = new SquareBlocks();
                        sb.block = SquareTypes.EMPTY;
                        sb.obstacle = SquareTypes.NONE;
                        levelSquaresFile[j] = sb;
                    }
            }
            else if (curLine.StartsWith("LIMIT"))
            {
                string l = curLine.Replace("LIMIT", "").Trim();
                string[] data = l.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);

                limitType = (LIMIT)int.Parse(data[0]);
                // "LIMIT a/b" sets the limit type from a and stores b both as the live limit and
                // as the starting value for star percentages.
                Limit = int.Parse(data[1]);
                StartingTimeLimit = int.Parse(data[1]);
            }else if (curLine.StartsWith("COLOR LIMIT "))
            {
                string l = curLine.Replace("COLOR LIMIT", "").Trim();
                // Only lines starting with "COLOR LIMIT " followed by a space reach this branch.
                colorLimit = int.Parse(l);

            }
            else if (curLine.StartsWith("STARS"))
            {
                string l = curLine.Replace("STARS", "").Trim();
                string[] data = l.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                // Three "/"-separated score thresholds; star1 is also the minimum score needed to
                // win.
                star1 = int.Parse(data[0]);
                star2 = int.Parse(data[1]);
                star3 = int.Parse(data[2]);
            }
            else if (curLine.StartsWith("COLLECT COUNT "))
            {
                string l = curLine.Replace("COLLECT COUNT", "").Trim();
                string[] data = l.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                // Up to four counts, written both to the live counters and to the untouched copy.
                for (int i = 0; i < data.Length; i++)
                {
                    ingrCountTarget[i] = int.Parse(data[i]);
		     initialTargetCount [i] = int.Parse (data [i]);
                }
            }
            else if (curLine.StartsWith("COLLECT ITEMS "))
            {
                string l = curLine.Replace("COLLECT ITEMS", "").Trim();
                string[] data = l.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < data.Length; i++)
                {
                    // The same values fill ingredient slots or collect slots depending on the
                    // target parsed earlier; for any other target they are ignored.
                    if (target == Target.INGREDIENT)
                    {
                        ingrTarget[i] = (Ingredients)int.Parse(data[i]);
                    }
                    else if (target == Target.COLLECT)
                    {
                        collectItems[i] = (CollectItems)int.Parse(data[i]);
                        
                    }
                }
            }
            
            else
            {
                string[] data = curLine.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < data.Length; i++)
                {
                     // Each token gives the block type from its first digit and the obstacle type
                     // from its second: "10" means block type 1 with obstacle type 0.
                     levelSquaresFile[currentLine * maxCols + i].block = (SquareTypes)int.Parse(data[i][0] + "");
                     levelSquaresFile[currentLine * maxCols + i].obstacle = (SquareTypes)int.Parse(data[i][1] + "");
                }
                currentLine++;
                
            }
        }

        levelLoaded = true;
        

    }
	public List<GemProduct> gemsProducts = new List<GemProduct> ();
	public bool onlyFalling = false;
	private LineRenderer line;
	private int linePoint;
    /// <summary>
    /// stars is the rating from CheckStars; star1 to star3 are the score thresholds from the STARS
    /// line.
    /// </summary>
    public int stars,star1, star2, star3;
    public bool showPopupScores=false;
	public int moveID = 0;
	public GameObject stripesEffect;
	public GameObject star1Anim, star2Anim, star3Anim;
	public GameObject snowParticle;
	public Color[] scoresColors;
	public Color[] scoresColorsOutline;
	public int colorLimit;
	public Sprite[] ingrediendSprites;
	public string[] targetDiscriptions;

	public GameObject ingrObject;
    public GameObject blocksObject;
    public GameObject scoreTargetObject;
    /// <summary>
    /// Handshake flag: GetMatchesCor raises it and FallingDown lowers it after each wait.
    /// </summary>
    bool matchesGot = false;
	public GameObject[] gratzWords;
	public int lastRandColor = 0;
    public Sprite doubleBlock;

    /// <summary>
    /// Static, so the running score is shared by every instance and survives scene reloads until
    /// PrepareGame zeroes it.
    /// </summary>
    public static int Score;
    public bool FacebookDisable;

    public GameObject PrePlayItem1;
    public GameObject PrePlayItem2;
    public GameObject PrePlayItem3;
    public GameObject PrePlayItem4;

    public GameObject PreFailItem1;
    public GameObject PreFailItem2;
    public GameObject PreFailItem3;
    public GameObject PreFailItem4;

    public Sprite[] PreplayItemsSprites;
    public Sprite[] PreFailedItemsSprites;

    public AnimationManager CallOn_AnimationManager;
}
/// <summary>
/// One parsed grid cell: the square's block type and the obstacle placed on it.
/// </summary>
[Serializable]
public class SquareBlocks
{
    public SquareTypes block;
	public SquareTypes obstacle;

}

/// <summary>
/// Member order matters: the default value 0 of GameStatus is Map.
/// </summary>
public enum GameState
{
    Map,
    WaitForPopup,
    Playing,
    Pause,
    GameOver,
    Win,
    PreWinAnimations,
    PrepareGame,
    PreFailed,
    RegenLevel
}
