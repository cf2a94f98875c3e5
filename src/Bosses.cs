/*
 * Serializable pairing of a boss name with its prefab, editable in the Inspector.
 */
using UnityEngine;
using System;


[Serializable]
public class Bosses {
	public string Bossname;
	public Circle BossPrefab;
}
