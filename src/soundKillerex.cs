/*
 * Loads scene mall and removes itself once summed fixed steps pass 0.3.
 */
using UnityEngine;

public class soundKillerex: MonoBehaviour {
	private float time;
	void Update () {
		time+=Time.fixedDeltaTime;
		print(time);
		if (time>0.3f) {
			Application.LoadLevel("mall");
			Destroy(gameObject);}
	}
}
