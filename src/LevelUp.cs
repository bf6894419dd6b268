/*
 * Runs the upgrade-point screen for arrows and spells. GameManager.LoadLevel calls InitOptions,
 * which resets four starting points and the weapon selections, fills each option row and wires its
 * Upgrade button. Each click spends one point: the first click on an option writes its index into
 * ws.selectedArrows or ws.selectedSpells, and later clicks raise its damage counter. When points
 * reach zero the buttons lock and Ok becomes clickable. Whenever the XP slider reaches its
 * maximum, one more point is granted, the buttons reopen and the slider restarts at 0.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelUp : MonoBehaviour {

    #region vars

    int arrowSelectCount;
    int selectedArrowCount;
    int spellSelectCount;

    int[] arrowUpgrades;
    int[] spellUpgrades;

    /// <summary>
    /// init is false after SetDefault, so the Init methods attach click listeners; firstTime stays
    /// true until every starting point is spent.
    /// </summary>
    bool init, firstTime;

    public List<GameObject> arrowOptions, spellOptions;
    public WeaponSelector ws;

    public Slider xpSlider;

    public ArrowSelect arrSelect;
    //for the first element is max dmg and the second is current
    public List< int[] > arrowsDmg;
    /// <summary>
    /// One counter per slot, raised by each upgrade click after the first; Lighting reads index 2
    /// as its damage and cooldown bonus.
    /// </summary>
    public List<int> spellsDmg;
    public Text pts;
    public GameObject arrBtn;
    public Button Ok;
    /// <summary>
    /// Unspent upgrade points; starts at arrowSelectCount + spellSelectCount, which is 4.
    /// </summary>
    int points;

    public enum  ArrowType
    {
        Light,
        Iron,
        Fire,
        Ice,
        Poison,
        Dark
    }
#endregion
    // Use this for initialization
    void Start ()
    {    
        xpSlider.onValueChanged.AddListener(delegate {

            // Fires on every value change, including the reset to 0 in ShowOptions, but only a
            // full bar grants a point.
            if(xpSlider.value == xpSlider.maxValue)
            {
                points++;
                UpdatePoints();
                arrBtn.SetActive(true);
                // Opens the one-time level-up tip; once it has been seen, this call takes the
                // tip's hide branch, which sets timeScale back to 1.
                FindObjectOfType<GameManager>().ShowHideLvlUpOptionsPanel(true);
                ShowOptions(true);
            }

        });
       
    }
	

	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Initial default values
    /// </summary>
    public void SetDefault()
    {
        init = false;
        firstTime = true;
        arrowSelectCount = 2;
        spellSelectCount = 2;
        points = arrowSelectCount + spellSelectCount;

        ws.selectedArrows = new int[GameManager.availableArrowCount];
        for(int i = 0; i < ws.selectedArrows.Length; i++)
        {
            // -1 marks a slot with no weapon chosen; the first upgrade click on that option
            // replaces it with the option's index.
            ws.selectedArrows[i] = -1;
        }
        arrowUpgrades = new int[GameManager.availableArrowCount];

        arrowsDmg = new List<int[]>();

        for(int i = 0; i < GameManager.availableArrowCount; i++)
        {
            arrowsDmg.Add(new int[2]); 
        }

        foreach (GameObject option in arrowOptions)
        {
            // Listeners from the previous load are removed so the Init methods can attach fresh
            // ones without doubling each click.
            option.transform.Find("Upgrade").GetComponent<Button>().onClick.RemoveAllListeners();
        }

        ws.selectedSpells = new int[GameManager.availableSpellCount];
        for (int i = 0; i < ws.selectedSpells.Length; i++)
        {
            ws.selectedSpells[i] = -1;
        }
        spellUpgrades = new int[GameManager.availableSpellCount];

        spellsDmg = new List<int>();

        for (int i = 0; i < GameManager.availableArrowCount; i++)
        {
            spellsDmg.Add(0);
        }

        foreach (GameObject option in spellOptions)
        {
            option.transform.Find("Upgrade").GetComponent<Button>().onClick.RemoveAllListeners();


        }

        // Ok stays disabled until a click spends the last point.
        Ok.interactable = false;
        ShowOptions(true);

    }

    public void InitOptions()
    {
        SetDefault();

        InitArrowOptions();
        InitSpellOptions();
        init = true;
        ShowOptions(true);
    }

    void InitArrowOptions()
    {
        //here we set sprite, name in panels
        for (int i = 0; i < GameManager.availableArrowCount ; i++)
        {
            // Copies the loop index so each listener keeps its own option; a lambda capturing i
            // would share the loop's single variable.
            int currentOption = i;
            arrowOptions[i].transform.Find("icon").GetComponent<Image>().sprite = ws.arrowSprites[i];
            // Drops "Select" from the prefab name to get the label shown.
            arrowOptions[i].transform.Find("name").GetComponent<Text>().text = ws.arrowPrefabs[i].name.Replace("Select", string.Empty);
            arrowOptions[i].transform.Find("UpgradeLvl").GetComponentInChildren<Text>().text = arrowUpgrades[i].ToString();
            //upgrade buton
            if (!init)
            {
                arrowOptions[i].transform.Find("Upgrade").GetComponent<Button>().onClick.AddListener(() =>
                {
                    points--;
                    UpdatePoints();
                    // Example: the first click on option 1 sets ws.selectedArrows[1] to 1 and the
                    // shown level to 1; a second click raises arrowsDmg[1][0] to 1 and the level
                    // to 2.
                    if (ws.selectedArrows[currentOption] > -1)
                    {
                        arrowsDmg[currentOption][0]++;
                    }
                    else
                    {
                        ws.selectedArrows[currentOption] = currentOption;
                    }
                    arrowUpgrades[currentOption]++;
                    arrowOptions[currentOption].transform.Find("UpgradeLvl").GetComponentInChildren<Text>().text = arrowUpgrades[currentOption].ToString();
                    // Spending the last point locks every Upgrade button and enables Ok.
                    if (points == 0)
                    {
                        ShowOptions(false);
                        firstTime = false;
                        Ok.interactable = true;
                    }

                });
            }


        }
    }

    void InitSpellOptions()
    {
        // Loops over all spellOptions, so ws.spellSprites, ws.spellPrefabs and spellUpgrades need
        // at least that many entries.
        for (int i = 0; i < spellOptions.Count; i++)
        {
            int currentOption = i;
            spellOptions[i].transform.Find("icon").GetComponent<Image>().sprite = ws.spellSprites[i];
            spellOptions[i].transform.Find("name").GetComponent<Text>().text = ws.spellPrefabs[i].name.Replace("Select", string.Empty);

            spellOptions[i].transform.Find("UpgradeLvl").GetComponentInChildren<Text>().text = spellUpgrades[i].ToString();

            if(!init)
            {
            spellOptions[i].transform.Find("Upgrade").GetComponent<Button>().onClick.AddListener(() =>
            {
                points--;
                UpdatePoints();
                if (ws.selectedSpells[currentOption] > -1)
                {
                    spellsDmg[currentOption]++;
                }
                else
                {
                    ws.selectedSpells[currentOption] = currentOption;
                }
                spellUpgrades[currentOption]++;
                spellOptions[currentOption].transform.Find("UpgradeLvl").GetComponentInChildren<Text>().text = spellUpgrades[currentOption].ToString();
                if (points == 0)
                {
                    ShowOptions(false);
                    firstTime = false;
                    Ok.interactable = true;
                }

            });
            }
        }
    }

    public void UpdatePoints()
    {
        pts.text = points.ToString();
    }

    public void ShowOptions(bool upgrade)
    {

        // Uses the length of arrowUpgrades for both lists, so spellOptions must have at least as
        // many entries.
        for(int i = 0; i < arrowUpgrades.Length; i++)
        {
            if (arrowUpgrades[i] > 0 && !firstTime)
            {
                arrowOptions[i].transform.Find("Upgrade").GetComponent<Button>().interactable = upgrade;
                spellOptions[i].transform.Find("Upgrade").GetComponent<Button>().interactable = upgrade;
            }
            else
            {
                arrowOptions[i].transform.Find("Upgrade").GetComponent<Button>().interactable = upgrade;
                spellOptions[i].transform.Find("Upgrade").GetComponent<Button>().interactable = upgrade;
            }
        }
        // Restarts the XP bar for the next point; the change event this fires grants none while
        // the bar's maximum is above 0.
        xpSlider.value = 0;
        UpdatePoints();
    }
}
