/*
 * Runs the end-of-run screen. On its first Update it compares the run's score on the player object
 * with the best score held in memory. A new best is recorded, saved under the "hp" key and shown
 * with its marker, followed by one sound; otherwise the marker moves off-screen and another sound
 * plays. Every frame it then draws the score as eight digit textures, and it loads the "title"
 * scene when the back button is released on.
 */
using UnityEngine;
using System;


public class backtomenuScript : MonoBehaviour {
	public GUITexture buttonBacktoMenu;
	public Transform Cube;
	public GUITexture[] pointSpace = new GUITexture[8];
	public GUITexture pointHightest;
	public GUITexture pointBG;
	public Transform gradeKeeper;
	public Transform soundOhya;
	public Transform soundha;

	/// <summary>
	/// Stays false until the first Update has made the best-score comparison, so the save and the
	/// sound happen only once.
	/// </summary>
	private bool pointCheck;
	private Vector2 scale2D;


	void Start(){
		// Ratio of the screen to a 634×371 layout; every pixelInset below is authored at that size
		// and multiplied by it, e.g. on a 1268×742 screen every inset doubles.
		scale2D = new Vector2 (Screen.width / 634f, Screen.height / 371f);
		gameObject.SetActive (true);
		for (int i = 0; i < 8; i++) {
			pointSpace[i].pixelInset = new Rect(pointSpace[i].pixelInset.x * scale2D.x,
			                                    pointSpace[i].pixelInset.y * scale2D.y,
			                                    pointSpace[i].pixelInset.width * scale2D.x,
			                                    pointSpace[i].pixelInset.height * scale2D.y);
		}
		guiTexture.pixelInset = new Rect(guiTexture.pixelInset.x * scale2D.x,
		                                 guiTexture.pixelInset.y * scale2D.y,
		                                 guiTexture.pixelInset.width * scale2D.x,
		                                 guiTexture.pixelInset.height * scale2D.y);
		pointBG.pixelInset = new Rect(pointBG.pixelInset.x * scale2D.x,
		                              pointBG.pixelInset.y * scale2D.y,
		                                 pointBG.pixelInset.width * scale2D.x,
		                                 pointBG.pixelInset.height * scale2D.y);
	}

	void Update () {
		playerControl pC = (playerControl)Cube.GetComponent ("playerControl");
		hightestPoint hP = (hightestPoint)gradeKeeper.GetComponent ("hightestPoint");
		
		if (pointCheck.Equals (false)) {
			if (pC.pointCurrent > hP.pointHightest) {
				pointHightest.transform.position = new Vector3(0.5f,0.5f,10);
				hP.pointHightest = pC.pointCurrent;
				PlayerPrefs.SetInt("hp", pC.pointCurrent);
				PlayerPrefs.Save();
				Instantiate(soundha, new Vector3(0,0,-10), transform.rotation);
			}else{
				pointHightest.transform.position = new Vector3(5f,0.5f,4);
				Instantiate(soundOhya, new Vector3(0,0,-10), transform.rotation);
			}
			pointCheck = true;
		}

		// Splits the score into base-ten digits, lowest first: each step takes the remainder for
		// the next power of ten, divides out the lower place and subtracts it. For 4321 the slots
		// get 1, then 20/10=2, then 300/100=3, then 4000/1000=4, and the higher slots get 0; only
		// eight places are drawn.
		int point = pC.pointCurrent;
		int tmp = point % 10;
		pointSpace [0].texture = pC.pointNum [tmp];
		point -= tmp;
		//10
		tmp = point % 100;
		pointSpace [1].texture = pC.pointNum [tmp / 10];
		point -= tmp;
		//100
		tmp = point % 1000;
		pointSpace [2].texture = pC.pointNum [tmp / 100];
		point -= tmp;
		//1000
		tmp = point % 10000;
		pointSpace [3].texture = pC.pointNum [tmp / 1000];
		point -= tmp;
		//10,000
		tmp = point % 100000;
		pointSpace [4].texture = pC.pointNum [tmp / 10000];
		point -= tmp;
		//100,000
		tmp = point % 1000000;
		pointSpace [5].texture = pC.pointNum [tmp / 100000];
		point -= tmp;
		//1,000,000
		tmp = point % 10000000;
		pointSpace [6].texture = pC.pointNum [tmp / 1000000];
		point -= tmp;
		//10,000,000
		tmp = point % 100000000;
		pointSpace [7].texture = pC.pointNum [tmp / 10000000];
		point -= tmp;
	
		// Either a mouse release or the end of the first touch must land inside the button.
		if (Input.GetMouseButtonUp (0) && buttonBacktoMenu.HitTest (Input.mousePosition)) {
			Application.LoadLevel("title");
		}else if(Input.touchCount > 0){
			Touch touch = Input.GetTouch (0);
			if(touch.phase == TouchPhase.Ended){
				if(buttonBacktoMenu.HitTest (Input.GetTouch(0).position)) {
					Application.LoadLevel("title");
				}
			}
		}
	}
}
