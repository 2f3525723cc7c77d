/*
 * A serializable key and GameObject pair; an empty name makes UICollection key the entry by the
 * object's name.
 */
using UnityEngine;

[System.Serializable]
public class UICollectionData
{
	public string name;
	public GameObject gameObject;
}
