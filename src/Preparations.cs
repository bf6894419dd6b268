/*
 * Sells one-time upgrades for coins from a fixed price table. Each Upgrade method looks up its
 * price and checks it against GameManager.coins. If the coins cover it, the method sets a static
 * value on another class, disables the button, subtracts the coins and refreshes the coin label.
 * SetActiveOptions turns all child buttons back on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Preparations : MonoBehaviour {

	/// <summary>
	/// Prices in coins. A wall upgrade costs the price of the fort level it raises, "wall1" for the
	/// first.
	/// </summary>
	Dictionary<string,int> upgradesCost = new Dictionary<string, int>{
		{"wall1",10},
		{"wall2",20},
		{"wall3",30},
		{"wall4",50},
		{"as",20},
		{"exp",10},
		{"cd",10},
		{"archer1",25}
	};

	public Button wall;
	public Button speedAtack;
	public Button exp;
	public Button magic;
	public Button archer1;
	public Text coins;

	void  Start (){
		UpdateCoinsTxt();
	}
	
	void Update()
	{
	}

	/// <summary>
	/// Runs at Start and after each purchase, so the label follows GameManager.coins.
	/// </summary>
	void UpdateCoinsTxt(){
		Utils.SetCoinsPrefs();
		coins.text = GameManager.coins.ToString();
	}


	public void  UpgradeWall ()
	{
		int cost;
		// The key comes from the current level, e.g. fortLvl 2 gives "wall2" at 20 coins, and the
		// level then rises to 3.
		upgradesCost.TryGetValue("wall"+Castle.fortLvl,out cost);
		// Having exactly the price is enough: 20 coins buy a 20-coin upgrade and leave 0.
		if(GameManager.coins >= cost)
		{
			Castle.fortLvl++;
			FindObjectOfType<Castle>().SetCastleHP();
			wall.interactable = false;
			GameManager.coins -= cost;
			UpdateCoinsTxt();
			
		}
	}

	public void  UpgradeAtackSpeed ()
	{
		int cost;
		upgradesCost.TryGetValue("as",out cost);
		if(GameManager.coins >= cost)
		{
			// Assigns a fixed 1.2 rather than multiplying, so the effect cannot stack.
			GameManager.atackSpeed =1.2f;
			speedAtack.interactable = false;
			GameManager.coins -= cost;
			UpdateCoinsTxt();
		}
	}

	public void  UpgradeExp ()
	{
		int cost;
		upgradesCost.TryGetValue("exp",out cost);
		if(GameManager.coins >= cost)
		{
			GameManager.exp =1.5f;
			exp.interactable = false;
			GameManager.coins -= cost;
			UpdateCoinsTxt();
		}
	}

	public void  UpgradeCD ()
	{
		int cost;
		upgradesCost.TryGetValue("cd",out cost);
		if(GameManager.coins >= cost)
		{
			SpellSelect.multiplierCD =1.5f;
			magic.interactable = false;
			GameManager.coins -= cost;
			UpdateCoinsTxt();
		}
	}

	public void  UpgradeAddArcher ()
	{
		int cost;
		upgradesCost.TryGetValue("archer1",out cost);
		if(GameManager.coins >= cost)
		{
			Castle.archerCount =2;
			// Of these upgrades, only the archer count is written to PlayerPrefs here.
			PlayerPrefs.SetInt("archersCount",Castle.archerCount);
			archer1.interactable = false;
			GameManager.coins -= cost;
			UpdateCoinsTxt();
		}
	}

	public void SetActiveOptions(){
		// This also re-enables buttons that purchases turned off.
		foreach (var btn in GetComponentsInChildren<Button>())
			btn.interactable = true;
	}

	
}
