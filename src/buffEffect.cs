/*
 * Runs the timed power-up picked from a treasure. buffBegin clears any active buff, then sets its
 * icon, duration and side effects. callMe counts the buff down once per game step, and buffEnd
 * clears the icon and hitTest's free-purchase counter.
 */
using UnityEngine;
using System;

public class buffEffect : MonoBehaviour {
	private float buffTimer;
	public bool buffWork;
	public int statusAnita;
	public Texture[] picStatusAnita = new Texture[5];
	public GUITexture guiStatusAnita;
	private Vector2 scale2D;
	
	//Function
	public void buffBegin(int buffID){
		scale2D = new Vector2 (Screen.width / 634f, Screen.height / 371f);
		guiStatusAnita.pixelInset = new Rect (200f * scale2D.x,
		                                      -100f * scale2D.y,
		                                      100f * scale2D.x,
		                                      100f * scale2D.y);
		// This call must come before freeTimer is set below, because buffEnd zeroes it.
		buffEnd ();
		buffWork = true;
		// Holds 1 to 5 for IDs 0 to 4; hitTest reads it as its buying style.
		statusAnita = buffID + 1;
		guiStatusAnita.texture = picStatusAnita [buffID];
		
		hitTest hT = (hitTest)transform.GetComponent ("hitTest");
		playerControl player;
		switch (buffID) {
		case 0:
			buffTimer = 15f;
			break;
		case 1:
			hT.freeTimer = 3;
			buffTimer = 30f;
			break;
		case 2:
			buffTimer = 24f;
			break;
		case 3:
			hT.freeTimer = 3;
			buffTimer = 30f;
			break;
		case 4:
			player = (playerControl)transform.GetComponent ("playerControl");
			// Restores one life, capped at 3.
			if (player.playerLife != 3){
				player.playerLife++;
			}	
			buffTimer = 6f;
			break;
		}
	}
	
	public void buffEnd(){
		buffWork = false;
		guiStatusAnita.texture = null;
		hitTest hT = (hitTest)transform.GetComponent ("hitTest");
		hT.freeTimer = 0;
	}
	
	public void callMe(){
		if (buffWork.Equals (true)) {
			buffTimer -= Time.fixedDeltaTime;
			if (buffTimer < 0f){
				buffEnd();
			}
		}
	}
}
