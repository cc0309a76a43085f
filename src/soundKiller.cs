/*
 * Removes its game object after over three seconds of frame time.
 */
using UnityEngine;

public class soundKiller: MonoBehaviour {
	private float time;
	
	void Update () {
		time+=Time.deltaTime;
		if (time>3) Destroy(gameObject);
	}
}
