/*
 * Runs the player on each game step when checkListScript calls callMe. It runs collision checks
 * and buff timers, spins the scene while the player is alive with money, and moves between three
 * lanes from keys or touches. It also starts timed dodges and redraws money, lives and score. When
 * lives or money reach zero, it stops taking input and shows the back-to-menu button if the list
 * is unfinished. Displayed money and score count toward their real values by a step per call.
 */
using UnityEngine;
using System;

public class playerControl : MonoBehaviour {
	//Global
	public Transform Anita;
	public Transform CameraP;
	public Transform soundJump;
	public Transform soundStart;

	
	public bool statusHurt;
	/// <summary>
	/// The three lane positions; playerPos indexes them and is clamped to 0–2.
	/// </summary>
	public Vector3[] playerPosList = new Vector3[3];
	
	private hitTest hT;
	private buffEffect bE;
	private sceneSpin sS;
	
	public Texture2D[] moneyNum = new Texture2D[10];
	public Texture2D[] pointNum = new Texture2D[10];
	public Texture2D[] lifeStatus = new Texture2D[2];
	public GUITexture[] moneySpace = new GUITexture[5];
	public GUITexture[] lifeSpace = new GUITexture[3];
	public GUITexture[] pointSpace = new GUITexture[7];
	public GUITexture buttonBacktoMenu;
	
	public int moneyCurrent = 200;
	public int pointCurrent = 0;
	private int playerPos = 1;
	private bool dodgeReady = true;
	public int playerLife = 3;
	private int moneyShown = 0;
	private int pointShown = 0;
	private float dodgeTimer = 0;
	public bool dodgeBool = false;
	private Vector2[] touchPos = new Vector2[2];
	private bool touchBegan = false;

	void Start () {
		Instantiate (soundStart, new Vector3(0,1,-10), transform.rotation);
		hT = transform.GetComponent<hitTest> ();
		bE = transform.GetComponent<buffEffect> ();
		sS = transform.GetComponent<sceneSpin> ();
	}
	
	//Global Function
	public void callMe () {
		hT.callMe ();
		bE.callMe ();
		if (playerLife > 0 && moneyCurrent > 0) {
			sS.plateSpin ();
		}
		if (Input.touchCount > 0) {
			// Updated on every call, so when a touch ends it holds the end point used for the
			// swipe and side tests.
			touchPos[1] = Input.GetTouch (0).position;
		}
		if (playerLife <= 0 || moneyCurrent <= 0) {
			GameObject cL = GameObject.Find ("GUIcheckList");
			checkListScript cLScript = (checkListScript)cL.GetComponent ("checkListScript");
			// If the list happens to be complete, lastCheck starts the next round instead and
			// returns false.
			if (cLScript.lastCheck().Equals(true)){
				buttonBacktoMenu.transform.position = new Vector3 (0.5f, 0.5f, 6f);
				buttonBacktoMenu.gameObject.SetActive (true);
			}
		} else {
			//Player Play Cotrol
			if (dodgeBool.Equals (false)) {
				Anita.animation.CrossFade("Run");
			}
			if (Input.GetKeyDown(KeyCode.A)){
				if (playerPos != 0){
					playerPos --;
				}
				transform.position = playerPosList[playerPos];
			}

			//REset high score
			if (Input.GetKeyDown(KeyCode.Q)){
				PlayerPrefs.SetInt("hp", 0);
				PlayerPrefs.Save();
			}
			
			if (Input.GetKeyDown(KeyCode.D)){
				if (playerPos != 2){
					playerPos ++;
				}
				transform.position = playerPosList[playerPos];
			}
			if (Input.GetKeyDown(KeyCode.W) && statusHurt.Equals(false) && dodgeReady == true){
				dodgeReady = false;
				dodgeBool = true;
				Instantiate(soundJump, CameraP.position, CameraP.rotation);
				Anita.animation.CrossFade("Jump");
			}
			if (Input.touchCount > 0){
				Touch touch = Input.GetTouch (0);
				if (touch.phase == TouchPhase.Began){
					touchPos[0] = Input.GetTouch (0).position;
					touchBegan = true;
				}else if (touchBegan.Equals(true)){
					if (Input.GetTouch (0).phase == TouchPhase.Ended) {
						touchBegan = false;
						// An upward swipe longer than a tenth of the screen height starts a dodge;
						// otherwise, the side of the screen where the touch ended moves the player
						// one lane left or right.
						if (statusHurt.Equals (false) && touchPos [1].y - touchPos [0].y > Screen.height * 0.1f) {
							if (dodgeReady.Equals (true)) {
								dodgeReady = false;
								dodgeBool = true;
								Instantiate (soundJump, CameraP.position, CameraP.rotation);
								Anita.animation.CrossFade ("Jump");
							}
						} else if (touchPos [1].x < Screen.width / 2) {
							if (playerPos != 0) {
								playerPos--;
							}
							transform.position = playerPosList [playerPos];
						} else {
							if (playerPos != 2) {
								playerPos++;
							}
							transform.position = playerPosList [playerPos];
						}
					}
				}
			}
		}
		// This runs outside the game-over branch, so a dodge in progress still counts down after
		// lives or money run out.
		if (dodgeReady.Equals(false)){
			dodgeUpdate();
		}
		//GUI Display function
		moneyDisplay ();
		lifeDisplay ();
		pointDisplay ();
	}
	
	/// <summary>
	/// The dodge lasts until the timer passes 1.8, and a new dodge is allowed once it passes 3.0.
	/// At the 0.067 step, dodging ends on the 27th call and readiness returns on the 45th.
	/// </summary>
	private void dodgeUpdate(){
		dodgeTimer += Time.fixedDeltaTime;
		if (dodgeTimer > 1.8f) {
			dodgeBool = false;
			if (dodgeTimer > 3.0f) {
				dodgeReady = true;
				dodgeTimer = 0;
			}
		}
	}

	//Display
	private void moneyDisplay () {
		// Uses the same remainder-and-subtract digit split as the score, on five places up to
		// 99,999.
		int money = moneyShown;
		int tmp = money % 10;
		moneySpace [0].texture = moneyNum [tmp];
		money -= tmp;
		//10
		tmp = money % 100;
		moneySpace [1].texture = moneyNum [tmp / 10];
		money -= tmp;
		//100
		tmp = money % 1000;
		moneySpace [2].texture = moneyNum [tmp / 100];
		money -= tmp;
		//1000
		tmp = money % 10000;
		moneySpace [3].texture = moneyNum [tmp / 1000];
		money -= tmp;
		//10,000
		tmp = money % 100000;
		moneySpace [4].texture = moneyNum [tmp / 10000];
		money -= tmp;
		int speed;
		// Gaps over 12 close 3 at a time and smaller gaps 1 at a time, so the display never
		// overshoots: from 0 to 200 it shows 3, 6, … 189, then 190, 191 … 200.
		if (Mathf.Abs (moneyCurrent - moneyShown) > 12) {
			speed = 3;
		} else {
			speed = 1;
		}
		if (moneyCurrent != moneyShown) {
			if (moneyShown < moneyCurrent){
				moneyShown += speed;
			}else{
				moneyShown -= speed;
			}
		}
	}

	private void lifeDisplay () {
		for (int i = 0; i < 3; i ++){
			// Slot i is full when i + 1 ≤ playerLife: with 2 lives, slots 0 and 1 are full and
			// slot 2 is empty.
			if (i + 1 <= playerLife){
				lifeSpace[i].texture = lifeStatus[1];
			}else{
				lifeSpace[i].texture = lifeStatus[0];
			}
		}
	}

	private void pointDisplay () {
		//0
		int point = pointShown;
		int tmp = point % 10;
		pointSpace [0].texture = pointNum [tmp];
		point -= tmp;
		//10
		tmp = point % 100;
		pointSpace [1].texture = pointNum [tmp / 10];
		point -= tmp;
		//100
		tmp = point % 1000;
		pointSpace [2].texture = pointNum [tmp / 100];
		point -= tmp;
		//1000
		tmp = point % 10000;
		pointSpace [3].texture = pointNum [tmp / 1000];
		point -= tmp;
		//10,000
		tmp = point % 100000;
		pointSpace [4].texture = pointNum [tmp / 10000];
		point -= tmp;
		//100,000
		tmp = point % 1000000;
		pointSpace [5].texture = pointNum [tmp / 100000];
		point -= tmp;
		//1,000,000
		tmp = point % 10000000;
		pointSpace [6].texture = pointNum [tmp / 1000000];
		point -= tmp;
		//10,000,000
		tmp = point % 100000000;
		pointSpace [7].texture = pointNum [tmp / 10000000];
		point -= tmp;

		int speed;
		// Steps are 50 for gaps over 50, 24 for gaps over 24, and 1 otherwise, never more than the
		// gap: a gap of 60 closes as one step of 50, then ten steps of 1.
		if (Mathf.Abs (pointCurrent - pointShown) > 24) {
			if (Mathf.Abs (pointCurrent - pointShown) > 50){
				speed = 50;
			}else{
				speed = 24;
			}
		} else {
			speed = 1;
		}
		if (pointCurrent != pointShown) {
			if (pointShown < pointCurrent){
				pointShown += speed;
			}else{
				pointShown -= speed;
			}
		}
	}
}
