/*
 * Rates a finished level and shows the result. Once GameManager.ShowVictory sets show, the next
 * Update computes 1 to 3 stars, shows them with the score, awards coins and saves them.
 * HideLevelOver then hides the panel and passes the stars to the level selector to record.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelOver : MonoBehaviour {

    int stars;
    
    public Sprite[] starsSprites;
    public Text scoreTxt;
    public bool show { get; set; }
    public Button okBtn;
    public Image starsImg;
    public LevelSelector ls;

    // Use this for initialization
    void Awake () {
       
    }

    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
        if(show)
        {
            SetStars();
        }
	}

    public void HideLevelOver()
    {
        CanvasGroup cg = GetComponent<CanvasGroup>();
        cg.alpha = 0f;
        cg.interactable = false;
        cg.blocksRaycasts = false;
        ls.UnlockLevel(stars);
    }

    int CountScore()
    {
        Castle cs = FindObjectOfType<Castle>();
        int monstersKilled = GameManager.score;

        int minPointsNeeded = ((int)cs.hpSlider.maxValue) * 25;

        // Example: hpSlider.maxValue 10 and score 30 give threeStars 280 and steps 93; with hp 8
        // and 2 spell uses, playerScore is 200 - 6 = 194, which is at least 186, so 3 stars.
        int threeStars = monstersKilled + minPointsNeeded;
        int steps = threeStars / 3;

        int hitPoints = ((int)cs.hp * 25);
        int spellDecrease = SpellSelect.useCount * (monstersKilled/10);
        int playerScore = hitPoints - spellDecrease;
      
        if(playerScore < steps)
        {
            return 1;
        }
        else if (playerScore < (steps * 2))
        {
            return 2;
        }
        return 3;
    }

    void SetStars()
    {
        stars = CountScore();
        starsImg.sprite = starsSprites[stars];
        scoreTxt.text = GameManager.score.ToString();
        // Cleared here so the rating and coins are granted once per victory; GameManager.score
        // ends up holding the star count.
        show = false;
        SpellSelect.useCount = 0;
        GameManager.score = 0;
        GameManager.score += stars;
        int addCoins = 0;

        switch (stars)
        {
            case 1:
                addCoins = 10;
                break;
            case 2:
                addCoins = 15;
                break;
            case 3:
                addCoins = 20;
                break;
            default:
                break;
        }

        // Checked before HideLevelOver records the new stars, so coins are given only while the
        // level's saved status is not yet a star count.
        if (FindObjectOfType<LevelSelector>().CanEarnCoins())
        {
            GameManager.coins += addCoins;
        }
        PlayerPrefs.SetInt("coins", GameManager.coins);
    }

  
}
