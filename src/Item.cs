/*
 * Holds a named item with a description and an integer value.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	
	public string itemName;
	public string description;
	public int value = 1;
}
