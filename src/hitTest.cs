/*
 * Handles the player's contact with barrier-tagged objects on each game step. Any such object
 * within one unit is destroyed unless the player is dodging or hurt. Shop items are counted on the
 * list and usually charged for, and treasures start the checklist's banner. Other objects cost a
 * life unless the shield buff is active.
 */
using UnityEngine;

public class hitTest : MonoBehaviour {
	//global
	public Transform playerCast;
	public Transform CameraP;
	public Transform soundPay;
	public Transform soundHurt;
	public Transform soundCreditcard;
	public Transform checkList;
	public Transform soundYa;
	
	public int buyStyle;
	/// <summary>
	/// Free purchases left in the current buff; buffEffect sets it to 3 and buffEnd zeroes it.
	/// </summary>
	public int freeTimer;
	
	void Start(){
		playerCast.animation ["Hurt"].layer = 1;
	}

	public void callMe () {
		GameObject[] barrierEntities;
		barrierEntities = GameObject.FindGameObjectsWithTag ("barrier");
		foreach (GameObject bE in barrierEntities) {
			if (Vector3.Distance(playerCast.position, bE.transform.position) < 1.0f){
				barrierEvent(bE);
			}
		}
	}

	private void barrierEvent (GameObject other) {
		playerControl pC = (playerControl)transform.GetComponent ("playerControl");
		itemCreate iT = (itemCreate)other.GetComponent ("itemCreate");
		buffEffect bE = (buffEffect)transform.GetComponent ("buffEffect");
		if (pC.dodgeBool.Equals (true) || pC.statusHurt.Equals (true)) {
				//Nothing
		} else {
			Destroy (other.gameObject);
			// IDs 4 to 10 map to list slots 0 to 6, higher IDs are treasures, and IDs below 4 are
			// hazards.
			if (iT.itemID >= 4) {
				checkListScript cS = (checkListScript) checkList.GetComponent ("checkListScript");
				if (iT.itemID <= 10) {
					//detect is musen or not
					if (bE.buffWork.Equals(true)) {
						buyStyle = bE.statusAnita;
					} else {
						buyStyle = 0;
					}
					//determine paying style
					switch (buyStyle){
						case 0:
						//normal
						pC.moneyCurrent -= 50;
						cS.itemBought [iT.itemID - 4] += 1;
						Instantiate(soundPay, CameraP.position, CameraP.rotation);
						break;
					case 1:
						//creditcardbuy
						cS.itemBought [iT.itemID - 4] += 1;
						Instantiate(soundCreditcard, CameraP.position, CameraP.rotation);
						break;
					case 2:
						//musen
						cS.itemBought [iT.itemID - 4] += 1;
						Instantiate(soundPay, CameraP.position, CameraP.rotation);
						if (freeTimer > 1){
							freeTimer --;
						}else{
							bE.buffEnd();
						}
						break;
					case 3:
						//2pt
						pC.moneyCurrent -= 50;
						cS.itemBought [iT.itemID - 4] += 1;
						Instantiate(soundPay, CameraP.position, CameraP.rotation);
						break;
					// Pays on every pickup; the first two pickups add two each, and the third adds
					// nothing and ends the buff.
					case 4:
						//musen2pt
						pC.moneyCurrent -= 50;
						Instantiate(soundPay, CameraP.position, CameraP.rotation);
						if (freeTimer > 1){
							cS.itemBought [iT.itemID - 4] += 2;
							freeTimer --;
						}else{
							bE.buffEnd();
						}
						break;
					}
					//get point
					if (pC.moneyCurrent > 0){
						if (buyStyle == 4){
							pC.pointCurrent += 300;
						}else{
							pC.pointCurrent += 150;
						}
					}
				} else {
					cS.treasureBegin ();
				}
			} else {
				if (pC.statusHurt.Equals(false)){
				//all people
					if(bE.buffWork == true){
						// statusAnita 3, from buff ID 2, blocks the hit entirely.
						if(bE.statusAnita == 3){
							Instantiate(soundYa, new Vector3(0,0,-10), transform.rotation);
							return;
						}
					}
					//no effect
					pC.playerLife --;
					if (pC.playerLife > 0){
						playerCast.animation.CrossFade("Hurt");
					}else{
						playerCast.animation.CrossFade("Dead");
					}
					pC.statusHurt = true;
					// The spawned hurt sound's statusHurtCount is given this player and its model.
					Transform sHC = Instantiate(soundHurt, CameraP.position, CameraP.rotation) as Transform;
					statusHurtCount sHCTmp = (statusHurtCount)sHC.GetComponent("statusHurtCount");
					sHCTmp.playerCast = transform;
					sHCTmp.Anita = playerCast;
				}
			}
		}
	}
}
