/*
 * Runs the title screen. It loads the stored high score, scales the GUI to the screen, shows the
 * score as eight digit textures and handles the start button. Awake must fill hP before Start
 * reads pointHightest. Releasing over the button spawns soundYab once.
 */
using System;
using UnityEngine;

public class titleScript: MonoBehaviour {
	public GUITexture buttonStart;
	public Transform soundYab;
	public Transform gradeKeeper;
	public Texture2D[] startPic=new Texture2D[2];
	public Texture[] pointNum=new Texture[10];
	public GUITexture[] pointSpace=new GUITexture[8];
	private hightestPoint hP;
	private bool started;
	private Vector2 scale2D;

	void Awake(){
		Time.fixedDeltaTime=0.067f;
		hP=(hightestPoint)gradeKeeper.GetComponent("hightestPoint");
		// A stored 0 and a missing key both read as 0, so either way the key is written as 0 and
		// the score starts at 0.
		if (PlayerPrefs.GetInt("hp")!=0) hP.pointHightest=PlayerPrefs.GetInt("hp");
		else {
			PlayerPrefs.SetInt("hp",0);
			hP.pointHightest=0;}}

	void Start () {
		Screen.SetResolution(Screen.width,Screen.height,true);
		// The layout is made for 634 by 371 pixels. Each inset's position and size are multiplied
		// by the width and height ratios.
		scale2D=new Vector2(Screen.width/634f,Screen.height/371f);
		int pointRemain=hP.pointHightest;
		guiTexture.pixelInset=new Rect(guiTexture.pixelInset.x*scale2D.x,guiTexture.pixelInset.y*scale2D.y,guiTexture.pixelInset.width*scale2D.x,guiTexture.pixelInset.height*scale2D.y);
		buttonStart.pixelInset=new Rect(buttonStart.pixelInset.x*scale2D.x,buttonStart.pixelInset.y*scale2D.y,buttonStart.pixelInset.width*scale2D.x,buttonStart.pixelInset.height*scale2D.y);
		for(int i=0;i<8;i++)
			pointSpace[i].pixelInset=new Rect(pointSpace[i].pixelInset.x*scale2D.x,pointSpace[i].pixelInset.y*scale2D.y,pointSpace[i].pixelInset.width*scale2D.x,pointSpace[i].pixelInset.height*scale2D.y);
		// Slot 0 shows units and slot 7 ten-millions. Each step takes the remainder at the next
		// power of ten, divides it by the previous power and subtracts it. For 1234, slot 0 gets
		// 4; then 1230 gives 30/10=3, then 200/100=2, then 1000/1000=1, and higher slots get 0.
		// Digits beyond eight are not shown.
		int remainingNum=pointRemain%10;
		pointSpace[0].texture=pointNum[remainingNum];
		pointRemain-=remainingNum;
		remainingNum=pointRemain%(100);
		pointSpace[1].texture=pointNum[remainingNum/10];
		pointRemain-=remainingNum;
		remainingNum=pointRemain%(1000);
		pointSpace[2].texture=pointNum[remainingNum/100];
		pointRemain-=remainingNum;
		remainingNum=pointRemain%10000;
		pointSpace[3].texture=pointNum[remainingNum/1000];
		pointRemain-=remainingNum;
		remainingNum=pointRemain%100000;
		pointSpace[4].texture=pointNum[remainingNum/10000];
		pointRemain-=remainingNum;
		remainingNum=pointRemain%1000000;
		pointSpace[5].texture=pointNum[remainingNum/100000];
		pointRemain-=remainingNum;
		remainingNum=pointRemain%(10000000);
		pointSpace[6].texture=pointNum[remainingNum/1000000];
		pointRemain-=remainingNum;
		remainingNum=pointRemain%(100000000);
		pointSpace[7].texture=pointNum[remainingNum/10000000];
		pointRemain-=remainingNum;}
	
	void Update () {
		if (started.Equals(false)){
			// The button shows pressed while the mouse is over it or a touch begins on it. Release
			// starts play once. After that, started keeps it pressed and stops the sound
			// repeating.
			if (Input.touchCount>0 && Input.GetTouch(0).phase==TouchPhase.Began&&buttonStart.HitTest(Input.GetTouch(0).position) ||buttonStart.HitTest(Input.mousePosition)){
				buttonStart.texture=startPic[1];
				// A release is only read in frames where the outer hover or touch-began test
				// holds.
				if (Input.GetMouseButtonUp(0)||Input.touchCount>0&&Input.GetTouch(0).phase==TouchPhase.Ended&&buttonStart.HitTest(Input.GetTouch(0).position)){
					started=true;
					Instantiate(soundYab,new Vector3(0,0,-10),transform.rotation);
			}}
			else buttonStart.texture=startPic[0];}
		else
			buttonStart.texture=startPic[1];
	}
}
