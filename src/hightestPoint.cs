/*
 * Keeps the best score in memory for the end screen to compare and raise.
 */
using UnityEngine;

public class hightestPoint : MonoBehaviour {
	public int pointHightest;
}
