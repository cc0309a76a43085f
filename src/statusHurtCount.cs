using UnityEngine;

public class statusHurtCount: MonoBehaviour {
	public Transform playerCast;
	private float timeHurt=1;
	public Transform Anita;
	private bool AnitaDisplay=true;


	/// <summary>
	/// The player model Anita moves between y 0.855 and -1 each frame, so it flashes. After one
	/// second of summed fixed steps, statusHurt is cleared, the model is left visible and this
	/// object is removed.
	/// </summary>
	void Update () {
		timeHurt-=Time.fixedDeltaTime;

		if (timeHurt<0) {
			playerControl castCont=(playerControl)playerCast.GetComponent("playerControl");
			castCont.statusHurt=false;
			AnitaDisplay=true;
			Anita.position=new Vector3(playerCast.position.x,0.855f,playerCast.position.z);
			Destroy(gameObject);}
		else if (AnitaDisplay) {
			Anita.position=new Vector3(playerCast.position.x,0.855f,playerCast.position.z);
			AnitaDisplay=false;}
		else {
			Anita.position=new Vector3(playerCast.position.x,-1,playerCast.position.z);
			AnitaDisplay=true;}
	}
}
