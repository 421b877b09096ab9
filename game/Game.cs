/*
 * Holds a player's counters (lives, jetpacks, angels, diamonds, coins, highscore and longest
 * distance) plus a static current instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Game
{
	public static Game current;
	public int lives; 
	public int jetpacks; 
	public int angels; 
	public int diamonds;
	public int coins;
	public int highscore;
	public int longestDistance;
	List<string> unlockedItems = new List<string>();
	public bool firstRun = true;

	void Awake()
	{	
		current = this;   	
	}
}
