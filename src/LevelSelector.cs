using UnityEngine;
using UnityEngine.UI;

public class LevelSelector : MonoBehaviour {

    /// <summary>
    /// Values stored per level in levelsArray; 0 to 3 are stars earned.
    /// </summary>
    private const int LOCKED = -1;
    private const int ZERO_STAR = 0;
    private const int ONE_STAR = 1;
    private const int TWO_STAR = 2;
    private const int THREE_STAR = 3;
    private const int AVAILABLE = 5;
    private const int BOSS = 7;

    public GameManager gm;

    public Sprite[] flagSprites;

    public int[] levelsArray;

    public int selectedLvl { get; set; }

    public Transform levels;

	// Use this for initialization
	void Awake () {

        // On first run the default map is saved; after that, progress is read from PlayerPrefs.
        if (PlayerPrefsX.GetBool("firstTime", true))
        {
            //init array and save the levels to PlayerPrefsX
            levelsArray = new int[] {AVAILABLE,LOCKED,LOCKED,LOCKED,LOCKED,
                                     BOSS,LOCKED,LOCKED,LOCKED,LOCKED,
                                     LOCKED,BOSS,LOCKED,LOCKED,LOCKED,
                                     LOCKED,LOCKED,BOSS,LOCKED,LOCKED,
                                     LOCKED,LOCKED,LOCKED,BOSS  };
            PlayerPrefsX.SetBool("firstTime", false);
            PlayerPrefsX.SetIntArray("levels", levelsArray);
        }
        else
        {
            levelsArray = PlayerPrefsX.GetIntArray("levels");
        }


        SetFlagsSprites();

	}

    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// levels must have at least as many children as levelsArray has entries.
    /// </summary>
    void SetFlagsSprites()
    {
        for(int i = 0; i < levelsArray.Length; i++)
        {
            levels.GetChild(i).GetComponent<Image>().sprite = flagSprites[WhichSprite(levelsArray[i])];
            // The copy gives each listener its own index; capturing i itself would give every flag
            // the final value of i.
            int levelToPlay = i;
            levels.GetChild(i).GetComponent<Button>().onClick.AddListener(() => SelectLevel(levelToPlay));

            SetFlagInteractable(i);
        }
    }

    /// <summary>
    /// Checking witch sprite we need depending on "levelsArray" 
    /// </summary>
    int WhichSprite(int status)
    {
        int spriteToReturn = 0;
        switch (status)
        {
            case LOCKED:
                //lock flag
                spriteToReturn = 0;
                break;
            case ZERO_STAR:
                //0 star flag
                spriteToReturn = 1;
                break;
            case ONE_STAR:
                //1 star flag
                spriteToReturn = 2;
                break;
            case TWO_STAR:
                //2 starflag
                spriteToReturn = 3;
                break;
            case THREE_STAR:
                //3 star flag
                spriteToReturn = 4;
                break;
            case AVAILABLE:
                //available flag
                spriteToReturn = 5;
                break;
            case BOSS:
                //boss flag
                spriteToReturn = 6;
                break;
            default:
                break;
                
        }
        return spriteToReturn;
    }
    /// <summary>
    /// When user select level to play .. we start it here
    /// </summary>
    void SelectLevel (int lvl)
    {
        selectedLvl = lvl;
        
        gm.StartGame(lvl);
    }


    /// <summary>
    /// A boss level can be played only when the level before it has 0 to 3 stars. Level 0 must
    /// never be BOSS, because lvl - 1 would then be out of range.
    /// </summary>
    void SetFlagInteractable(int lvl)
    {
        //If the current level is in LOCKED < x < BOSS
        //or (current is BOSS and the level before it is greater than LOCKED and less than AVAILABLE)
        if ( ((levelsArray[lvl] > LOCKED) && (levelsArray[lvl] < BOSS)) || (levelsArray[lvl] == BOSS && (levelsArray[lvl - 1] > LOCKED) && (levelsArray[lvl - 1] < AVAILABLE)) )
        {
            levels.GetChild(lvl).GetComponent<Button>().interactable = true;
        }
        else
        {
            levels.GetChild(lvl).GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    ///  When user complite level we need to set PlayerPrefsX and change our local var  + change flag sprite
    /// </summary>
    public void UnlockLevel(int stars)
    {
        //player has already earned this level or less stars
        if ( (levelsArray[selectedLvl] == AVAILABLE) || (levelsArray[selectedLvl] < stars))
        {
            //replace
            levelsArray[selectedLvl] = stars;
            // Sprite index is stars + 1, in line with WhichSprite.
            levels.GetChild(selectedLvl).GetComponent<Image>().sprite = flagSprites[stars + 1];
        }

        //Open new level
        if (selectedLvl + 1 < levelsArray.Length && (levelsArray[selectedLvl + 1] == LOCKED || levelsArray[selectedLvl + 1] == BOSS))
        {
            levelsArray[selectedLvl + 1] = AVAILABLE;
            levels.GetChild(selectedLvl + 1).GetComponent<Image>().sprite = flagSprites[AVAILABLE];
            SetFlagInteractable(selectedLvl + 1);
        }
        PlayerPrefsX.SetIntArray("levels", levelsArray);
    }

    /// <summary>
    /// Coins are not given for a level that already has a star rating from 0 to 3.
    /// </summary>
    public bool CanEarnCoins()
    {
        Debug.Log("ASdadd: " + levelsArray[selectedLvl]);
        if ( (levelsArray[selectedLvl] > LOCKED) && (levelsArray[selectedLvl] < AVAILABLE))
        {
            return false;
        }
        return true;
    }
}
