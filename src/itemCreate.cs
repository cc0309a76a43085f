/*
 * Spawns a random pickup model under this object; itemID is the chosen index.
 */
using UnityEngine;

public class itemCreate : MonoBehaviour {
	// Global
	public int itemID;
	public Transform[] itemList = new Transform[1];
	
	// Private
	private Transform itemCast;
	
	void Awake () {
		itemID = Random.Range (0, itemList.Length);
		// Index 11 is kept only when the 0–99 roll is 30 or less, which is 31 times in 100.
		if (itemID == 11 && Random.Range (0, 100) > 30) {
			itemID = Random.Range (0, itemList.Length - 1);
		}
		itemCast = Instantiate (itemList [itemID], transform.position, transform.rotation) as Transform;
		itemCast.parent = transform;
		itemCast.Rotate (0, Random.Range (0f, 360f), 0);
	}
}
