/*
 * Holds per-collider data; the first constructor makes a non-static entry bound to a player ID and
 * index, the second a static entry with playerID -1 wrapping a GameObject.
 */
using UnityEngine;

public class ColInfo
{
	public int playerID;
	public float size;
	public int index;
	public bool isStatic;
	public bool isDeadbody;
	public GameObject go;

	public ColInfo (int playerID, float size, int index)
	{
		this.playerID = playerID;
		this.size = size;
		this.isStatic = false;
		this.index = index;
	}

	public ColInfo (float size, GameObject go, bool isDeadbody = false)
	{
		this.isStatic = true;
		this.size = size;
		this.playerID = -1;
		this.go = go;
		this.isDeadbody = isDeadbody;
	}
}
