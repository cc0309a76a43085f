/*
 * Drives the shopping-list rounds and the per-frame game loop. A list of seven item counts is
 * rolled at Awake and shown on a panel. After a tutorial tap and an OK press, Update activates the
 * player cube, checks each frame whether every count has been bought, and then calls the player's
 * callMe. A completed list hides the cube, rolls a harder list and pays out money and points. A
 * treasure pickup switches Update to a two-second banner animation that ends by starting a buff on
 * the cube.
 */
using UnityEngine;
using System;

public class checkListScript : MonoBehaviour {
	/// <summary>
	/// Counts to buy per slot, 0 to 9, so each count indexes itemNum; hitTest raises itemBought at
	/// index itemID - 4.
	/// </summary>
	public int[] itemNeeded = new int[7];
	public int[] itemBought = new int[7];
	public Texture[] itemNum = new Texture[10];
	public GUITexture[] itemSpace = new GUITexture[7];
	public GUITexture checkList;
	public GUITexture buttonOK;
	public int stageLevel;
	public GUITexture moneyTitle;
	public GameObject cube;
	public GameObject player;
	public GUITexture guitutorial;
	public GUITexture[] guiTreasure = new GUITexture[2];
	public Texture[] picAnita = new Texture[1];
	public Texture[] picTreasure = new Texture[1];
	
	//Private
	private int listTest;
	private int treasureID;
	private bool gaming;
	private bool treasureGet;
	private float treasureTimer;
	private int itemSum;
	private playerControl pC;
	private bool tutorial;
	private Vector2 scale2D;

	void Awake () {
		stageLevel = 0;
		// The timers in these scripts advance by this fixed amount per Update-driven call rather
		// than by real elapsed time, so durations are counted in calls: a 1.8 second dodge ends on
		// call 27.
		Time.fixedDeltaTime = 0.067f;
		// Rolls the first list while stageLevel is 0 and leaves stageLevel at 1.
		listDisplay ();
	}

	void Start(){
		Screen.SetResolution (Screen.width, Screen.height, true);
		pC = (playerControl)player.GetComponent ("playerControl");
		scale2D = new Vector2 (Screen.width / 634f, Screen.height / 371f);
		guitutorial.pixelInset = new Rect (guitutorial.pixelInset.x * scale2D.x,
		                                         guitutorial.pixelInset.y * scale2D.y,
		                                         guitutorial.pixelInset.width * scale2D.x,
		                                         guitutorial.pixelInset.height * scale2D.y);
		guiTexture.pixelInset = new Rect (guiTexture.pixelInset.x * scale2D.x,
		                                         guiTexture.pixelInset.y * scale2D.y,
		                                         guiTexture.pixelInset.width * scale2D.x,
		                                         guiTexture.pixelInset.height * scale2D.y);
		buttonOK.pixelInset = new Rect (buttonOK.pixelInset.x * scale2D.x,
		                                buttonOK.pixelInset.y * scale2D.y,
		                                buttonOK.pixelInset.width * scale2D.x,
		                                buttonOK.pixelInset.height * scale2D.y);
		int i;
		for (i = 0; i < 7; i++) {
			itemSpace[i].pixelInset = new Rect (itemSpace[i].pixelInset.x * scale2D.x,
			                                   itemSpace[i].pixelInset.y * scale2D.y,
			                                   itemSpace[i].pixelInset.width * scale2D.x,
			                                   itemSpace[i].pixelInset.height * scale2D.y);
		}
		// The player's life, money and score slots are scaled here, along with this panel's own.
		int j;
		for (j = 0; j < 3; j++) {
			pC.lifeSpace[j].pixelInset = new Rect(pC.lifeSpace[j].pixelInset.x * scale2D.x,
			                                      pC.lifeSpace[j].pixelInset.y * scale2D.y,
			                                      pC.lifeSpace[j].pixelInset.width * scale2D.x,
			                                      pC.lifeSpace[j].pixelInset.height * scale2D.y);
		}
		moneyTitle.pixelInset = new Rect(moneyTitle.pixelInset.x * scale2D.x,
		                                 moneyTitle.pixelInset.y * scale2D.y,
		                                 moneyTitle.pixelInset.width * scale2D.x,
		                                 moneyTitle.pixelInset.height * scale2D.y);
		int c;
		for (c = 0; c < 5; c++) {
			pC.moneySpace[c].pixelInset = new Rect(pC.moneySpace[c].pixelInset.x * scale2D.x,
			                                       pC.moneySpace[c].pixelInset.y * scale2D.y,
			                                       pC.moneySpace[c].pixelInset.width * scale2D.x,
			                                       pC.moneySpace[c].pixelInset.height * scale2D.y);	
		}
		int q;
		for (q = 0; q < 8; q++) {
			pC.pointSpace[q].pixelInset = new Rect(pC.pointSpace[q].pixelInset.x * scale2D.x,
			                                       pC.pointSpace[q].pixelInset.y * scale2D.y,
			                                       pC.pointSpace[q].pixelInset.width * scale2D.x,
			                                       pC.pointSpace[q].pixelInset.height * scale2D.y);	
		}
		int f;
		for (f = 0; f < 2; f++) {
			guiTreasure[f].pixelInset = new Rect(guiTreasure[f].pixelInset.x * scale2D.x,
			                                          guiTreasure[f].pixelInset.y * scale2D.y,
			                                          guiTreasure[f].pixelInset.width * scale2D.x,
			                                          guiTreasure[f].pixelInset.height * scale2D.y);	
		}
	}

	void Update(){
		// Three states: before play (tutorial, then OK), the treasure banner, and gaming.
		if (gaming.Equals(false)){
			if (treasureGet.Equals(false)){
				if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Space)){
					// On the first press tutorial is still false, so that press only hides the
					// tutorial image; the OK button starts play from the second press on.
					if (buttonOK.HitTest(Input.mousePosition) && tutorial.Equals(true)) {
						cube.SetActive(true);
						checkList.transform.position = new Vector3(5f,5f,5f);
						gaming = true;
					}
					guitutorial.transform.position = new Vector3(10, 0, 0);
					tutorial = true;
				}
			}else{
				treasureFlash();
			}
		}else{
			// The list is checked before the player step, so a purchase made in one frame is seen
			// on the next.
			buyCheck();

			pC.callMe();
		}
	}

	/// <summary>
	/// Starts the next round: a new list, the panel back in view and play paused until OK. itemSum
	/// is taken from the new list, so money grows by 50 per item it asks for. stageLevel was
	/// already raised by listDisplay, so the point bonus is 500 times the number of lists finished,
	/// e.g. 500 after the first.
	/// </summary>
	private void listReset(){
		Resources.UnloadUnusedAssets ();
		listDisplay ();
		cube.SetActive (false);
		checkList.transform.position = new Vector3 (0.5f, 0.5f, 2);
		gaming = false;
		itemSum = 0;
		for (int i = 0; i < 7; i++) {
			itemSum += itemNeeded[i];
			itemBought [i] = 0;
		}
		playerControl tmp = (playerControl)cube.GetComponent ("playerControl");
		tmp.moneyCurrent += itemSum * 50;
		tmp.pointCurrent += (stageLevel - 1) * 500;
	}

	/// <summary>
	/// Returns true while any slot is short; if every slot is met, it resets the round and returns
	/// false. Setting i to 7 leaves the loop at the first short slot, so listReset runs only when
	/// slot 6 is reached after all earlier slots pass.
	/// </summary>
	public bool lastCheck(){
		bool result = false;
		for (int i = 0; i < 7; i++){
			if (!(itemBought[i] >= itemNeeded[i])){
				i = 7;
				result = true;
			}else{
				if (i == 6) {
					listReset();
				}
			}
		}	
		return result;
	}

	private void buyCheck () {
		for (int i = 0; i < 7; i++) {
			if (!(itemBought[i] >= itemNeeded[i])){
				i = 7;
			}else{
				if (i == 6){
					listReset();
				}
			}
		}
	}

	private void listDisplay (){
		listSet ();
		for (int i = 0; i < 7; i++) {
			itemSpace[i].texture = itemNum[itemNeeded[i]];
		}
		stageLevel += 1;
	}

	/// <summary>
	/// Rerolls until the seven counts sum above zero. Random.Range with ints excludes the top, so
	/// the ranges are 0–3, 0–6 or 0–9. Below stage 7, only slots up to stageLevel are rolled and
	/// the rest keep their values. From stage 7, the first stageLevel - 6 slots use 0–6 and the
	/// rest 0–3. From stage 14, the first stageLevel - 13 slots use 0–9 and the rest 0–6. At stage
	/// 9, slots 0–2 roll 0–6 and slots 3–6 roll 0–3.
	/// </summary>
	private void listSet () {
		listTest = 0;
		while (listTest == 0){
			for (int i = 0; i < 7; i++) {
				if(stageLevel < 7){
					if (stageLevel >= i){
						itemNeeded[i] = UnityEngine.Random.Range(0,4);
					}
				}else if(stageLevel < 14){
					if (stageLevel - 7 >= i){
						itemNeeded[i] = UnityEngine.Random.Range(0,7);
					}else{
						itemNeeded[i] = UnityEngine.Random.Range(0,4);
					}
				}else{
					if (stageLevel - 14 >= i){
						itemNeeded[i] = UnityEngine.Random.Range(0,10);
					}else{
						itemNeeded[i] = UnityEngine.Random.Range(0,7);
					}
				}
				listTest += itemNeeded[i];
			}
		}
	}
	
	/// <summary>
	/// Pauses play for a treasure. It picks an ID from 0 to 4 that selects both banner images and,
	/// later, the buff. It then sets the two banners' insets in 634×371 units, scales them, and
	/// hands Update over to treasureFlash.
	/// </summary>
	public void treasureBegin () {
		treasureID = UnityEngine.Random.Range (0, 5);
		cube.SetActive (false);
		//set guiTreasure array 0
		guiTreasure [0].transform.position = new Vector3 (0.5f, 0.5f, 2);
		guiTreasure[0].pixelInset = new Rect(-667.2f,
		                                     -186,
		                                     1100,
		                                     186);
		guiTreasure[0].pixelInset = new Rect(guiTreasure[0].pixelInset.x * scale2D.x,
		                                     guiTreasure[0].pixelInset.y * scale2D.y,
		                                     guiTreasure[0].pixelInset.width * scale2D.x,
		                                     guiTreasure[0].pixelInset.height * scale2D.y);
		guiTreasure [0].texture = picAnita [treasureID];
		//set guiTreasure array 1
		guiTreasure [1].transform.position = new Vector3 (0.5f, 0.5f, 2);
		guiTreasure[1].pixelInset = new Rect(-400,
		                                     0,
		                                     1100,
		                                     186);
		guiTreasure[1].pixelInset = new Rect(guiTreasure[1].pixelInset.x * scale2D.x,
		                                     guiTreasure[1].pixelInset.y * scale2D.y,
		                                     guiTreasure[1].pixelInset.width * scale2D.x,
		                                     guiTreasure[1].pixelInset.height * scale2D.y);
		guiTreasure [1].texture = picTreasure [treasureID];
		gaming = false;
		treasureGet = true;
		treasureTimer = 0;
	}

	/// <summary>
	/// The animation has three phases. Up to 0.05 the banners move 300 units apart. Until 1.95 they
	/// drift 100 units, since 52.6315 × 1.9 ≈ 100 (banner 0 from -600 to -500, banner 1 from -500
	/// to -600). Up to 2.0 they slide 300 units out. Past 2.0 play resumes and the buff for
	/// treasureID begins.
	/// </summary>
	private void treasureFlash () {
		// At the 0.067 step, the timer first exceeds 2 on about the 30th call.
		treasureTimer += Time.fixedDeltaTime;
		if (treasureTimer <= 0.05f || treasureTimer >= 1.95f) {
			if (treasureTimer >= 1.95f){
				if (treasureTimer <= 2f){
					guiTreasure [0].pixelInset = new Rect (-700f * scale2D.x + 300f * ((treasureTimer - 1.95f) / 0.05f) * scale2D.x, 
					                                       guiTreasure [0].pixelInset.y,
					                                       guiTreasure [0].pixelInset.width,
					                                       guiTreasure [0].pixelInset.height);
					guiTreasure [1].pixelInset = new Rect (-800 * scale2D.x - 300f * ((treasureTimer - 1.95f) / 0.05f) * scale2D.x,
					                                       guiTreasure [1].pixelInset.y,
					                                       guiTreasure [1].pixelInset.width,
					                                       guiTreasure [1].pixelInset.height);
				}else{
					gaming = true;
					treasureGet = false;
					guiTreasure [0].transform.position = new Vector3 (5f, 0.5f, 2);
					guiTreasure [1].transform.position = new Vector3 (5f, 0.5f, 2);
					cube.SetActive (true);
					buffEffect bF = (buffEffect)cube.GetComponent("buffEffect");
					bF.buffBegin (treasureID);
				}
			}else{
				guiTreasure [0].pixelInset = new Rect (-1100f * scale2D.x + 300f * (treasureTimer / 0.05f) * scale2D.x, 
				                                                guiTreasure [0].pixelInset.y,
				                                                guiTreasure [0].pixelInset.width,
				                                                guiTreasure [0].pixelInset.height);
				guiTreasure [1].pixelInset = new Rect (-400f * scale2D.x - 300f * (treasureTimer / 0.05f) * scale2D.x,
				                                                guiTreasure [1].pixelInset.y,
				                                                guiTreasure [1].pixelInset.width,
				                                                guiTreasure [1].pixelInset.height);
			}
		}else{
			guiTreasure [0].pixelInset = new Rect (-600f * scale2D.x + 52.6315f * (treasureTimer - 0.05f) * scale2D.x,
			                                       guiTreasure [0].pixelInset.y,
			                                       guiTreasure [0].pixelInset.width,
			                                       guiTreasure [0].pixelInset.height);
			guiTreasure [1].pixelInset = new Rect (-500f * scale2D.x - 52.6315f * (treasureTimer - 0.05f) * scale2D.x,
			                                       guiTreasure [1].pixelInset.y,
			                                       guiTreasure [1].pixelInset.width,
			                                       guiTreasure [1].pixelInset.height);
		}
		
	}
}
