/*
 * Drives the game's level flow, its UI panels and an interstitial ad. StartGame and LevelRestart
 * both end in LoadLevel, which reads the level's waves from JSON and hands them to the enemy
 * spawner. LoadLevel also resets upgrade options and the score, then opens the level-up panel,
 * which pauses time until it is closed. Static fields hold score, coins and weapon counts that
 * other classes read and write directly, and isGameOver marks when the next restart must also
 * reset upgrade progress. Every panel is toggled through its CanvasGroup rather than by
 * deactivating it, and several toggles also stop or restart time through Time.timeScale.
 */
using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Replaced on each LoadInterstitial call; null until the first one.
    /// </summary>
    private InterstitialAd interstitialAd;
    /// <summary>
    /// Set by the ad's load callback and cleared after Show, so ShowInterstitial does nothing
    /// unless a load has finished since the last show.
    /// </summary>
    private bool isLoaded;
    /// <summary>
    /// Set when the game-over or victory panel is shown, or by Back; the next LevelRestart then
    /// resets the upgrade statics to 1 and clears it.
    /// </summary>
    private bool isGameOver;

    /// <summary>
    ///  Main menu canvas
    /// </summary>
    public Canvas mainMenuCanvas;

    /// <summary>
    /// Game canvas
    /// </summary>
    public Canvas gameCanvas;

    /// <summary>
    /// Main menu panel
    /// </summary>
    public GameObject menuPanel;

    /// <summary>
    /// Select level panel
    /// </summary>
    public GameObject levelSelectPanel;

    /// <summary>
    /// Arrow select panel
    /// </summary>
    public GameObject arrowSelectpanel;


    /// <summary>
    /// Game over panel
    /// </summary>
    public GameObject gameOverPanel;

    /// <summary>
    /// Victory panel
    /// </summary>
    public GameObject victoryPanel;

    /// <summary>
    /// Help panel
    /// </summary>
    public GameObject helpPanel;

    /// <summary>
    /// Prep panel
    /// </summary>
    public GameObject prepPanel;

    /// <summary>
    /// Shop panel
    /// </summary>
    public GameObject shopPanel;

    /// <summary>
    /// lvl up panel
    /// </summary>
    public GameObject LvlupPanel;

    /// <summary>
    /// Pause panel
    /// </summary>
    public GameObject pausePanel;

    /// <summary>
    /// Options panel
    /// </summary>
    public GameObject opitonsPanel;

    /// <summary>
    /// Help options panel
    /// </summary>
    public GameObject helpOpitonsPanel;

    /// <summary>
    /// Archer options panel
    /// </summary>
    public GameObject archerOpitonsPanel;

    /// <summary>
    /// Level up options panel
    /// </summary>
    public GameObject lvlUpOpitonsPanel;

    /// <summary>
    /// Drag options panel
    /// </summary>
    public GameObject dragOpitonsPanel;

    public Castle castle;
    /// <summary>
    /// Animator on the score label; the label's Text is fetched from the same object, and its
    /// "score" trigger plays on each SetScore.
    /// </summary>
    public Animator scoreTxt;

    //game vars

    public static int gameLevel;
    /// <summary>
    /// Points for the current level; LevelOver reads it to rate the level and then overwrites it
    /// with the star count.
    /// </summary>
    public static int score;
    public static int availableWeaponsCount;
    public static int selectedWeaponsCount;
    public static int availableArrowCount;
    public static int availableSpellCount;
    /// <summary>
    /// Persisted under the "coins" PlayerPrefs key: loaded in Awake and saved by LevelOver after a
    /// victory.
    /// </summary>
    public static int coins;
    /// <summary>
    /// atackSpeed and exp go back to 1 only when LevelRestart runs while isGameOver is set.
    /// </summary>
    public static float atackSpeed = 1f;
    public static float exp = 1f;

    /// <summary>
    /// PlayerPrefs keys
    /// </summary>
    static readonly string HELP_PANEL_SHOW = "help1";
    /// <summary>
    /// Each key holds a bool that defaults to true and is saved as false the first time its tip
    /// panel shows, so each tip appears once while the saved preferences last.
    /// </summary>
    static readonly string ARCHER_PANEL_SHOW = "help2";
    static readonly string LVL_UP_PANEL_SHOW = "help3";
    static readonly string DRAG_PANEL_SHOW = "help4";

    private void Awake()
    {
        // Loaded in Awake so the value is ready before any Start; 100 is used when nothing has
        // been saved yet.
        coins = PlayerPrefs.GetInt("coins", 100);
    }

    // Use this for initialization
    void Start () {
        // availableArrowCount and availableSpellCount set here size LevelUp's arrays, so they must
        // be set before LevelUp.InitOptions runs from LoadLevel.
        score = 0;
        gameLevel = 0;
        availableWeaponsCount = 3;
        selectedWeaponsCount = 2;
        availableArrowCount = availableSpellCount = 3;
        scoreTxt.GetComponent<Text>().text = score.ToString();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetScore(int sc)
    {
        // Adds rather than sets, so each caller passes only the points for one event; a negative
        // value lowers the score.
        score += sc;
        scoreTxt.GetComponent<Text>().text = score.ToString();
        scoreTxt.SetTrigger("score");
    }

    /// <summary>
    /// level indexes the levels list of the JSON file, starting at 0.
    /// </summary>
    public void StartGame(int level)
    {
        gameLevel = level;
        HideLevelSelectPanel();
        LoadLevel();
    }

    private void LoadLevel()
    {
        LevelWrapper wrapper = new LevelWrapper();

        // The JSON is parsed again on every load into this new wrapper; gameLevel must be below
        // the number of levels in it, or the indexing below throws.
        wrapper.LoadFromJSON(wrapper);

        // Each FindObjectOfType call here needs that component in the scene; otherwise it returns
        // null and the method stops with an exception.
        FindObjectOfType<EnemySpawner>().SetWavesToSpawn(wrapper.levels[gameLevel].waves);
        // Resets upgrade points and weapon selections before the level-up panel below is shown.
        FindObjectOfType<LevelUp>().InitOptions();
        FindObjectOfType<SpellSelect>().StopTimers();
        FindObjectOfType<SpellSelect>().ActiveSelectedSpells();
        castle.LoadFortLvl();
        score = 0;
        scoreTxt.GetComponent<Text>().text = score.ToString();
        // Showing this panel sets timeScale to 0, so the level does not run until the player
        // closes it.
        ShowHideLvlUpPanel(true);
        Resources.UnloadUnusedAssets();

    }

    public void LevelRestart()
    {
        // Archers, enemies and projectiles from the last attempt are destroyed; Destroy takes
        // effect at the end of the frame, so they still exist while LoadLevel runs below.
        foreach(Archer arc in FindObjectsOfType<Archer>())
        {
            Destroy(arc.gameObject);
        }

        foreach(Enemy enemy in FindObjectsOfType<Enemy>())
        {
            Destroy(enemy.gameObject);
        }

        foreach(Projectile pro in FindObjectsOfType<Projectile>())
        {
            Destroy(pro.gameObject); 
        }
        // Only a finished run (game over, victory or Back) wipes upgrade progress; a restart
        // without it keeps fort level, archer count and the multipliers.
        if (isGameOver)
        {
            exp = 1;
            atackSpeed = 1;
            Castle.fortLvl = 1;
            Castle.archerCount = 1;
            SpellSelect.multiplierCD = 1;
            isGameOver = false;
        }

        castle.RestartComponent();
        prepPanel.GetComponent<Preparations>().SetActiveOptions();
        // Time is unpaused before LoadLevel, whose level-up panel pauses the game until the points
        // are spent.
        UnPause();
        LoadLevel();
        // Also stops enemy spawning, since ShowGameOver calls StopSpawning whether show is true or
        // false.
        ShowGameOver(false);
    }

    public void Back()
    {
        // Forcing isGameOver makes the restart reset upgrade progress as well before the level
        // select panel reappears.
        isGameOver = true;
        LevelRestart();
        ShowLevelSelectPanel();
    }

   /// <summary>
   /// Static so any class can pause; with timeScale at 0, physics and any movement scaled by
   /// deltaTime stop.
   /// </summary>
   public static void Pause()
    {
        Time.timeScale = 0;
    }

    public static void UnPause()
    {
        Time.timeScale = 1;
    }

    public void ShowHideMenuPanel(bool show)
    {
        // Panels stay active and are hidden through their CanvasGroup: alpha 0 makes them
        // invisible, and turning off interactable and blocksRaycasts lets clicks pass through to
        // what lies beneath.
        CanvasGroup cg = menuPanel.GetComponent<CanvasGroup>();
        if (show)
        {
            cg.alpha = 1f;

        }
        else
        {
            cg.alpha = 0f;
        }
        cg.interactable = show;
        cg.blocksRaycasts = show;
    }

    public void ShowLevelSelectPanel()
    {
        CanvasGroup cg = levelSelectPanel.GetComponent<CanvasGroup>();

        cg.alpha = 1f;
        cg.interactable = true;
        cg.blocksRaycasts = true;
    }

    public void HideLevelSelectPanel()
    {
        CanvasGroup cg = levelSelectPanel.GetComponent<CanvasGroup>();
        cg.alpha = 0f;
        cg.interactable = false;
        cg.blocksRaycasts = false;
    }

    public void ShowHidSelectArrowPanel(bool show)
    {
        CanvasGroup cg = arrowSelectpanel.GetComponent<CanvasGroup>();
        if (show)
        {
            cg.alpha = 1f;
          
        }
        else
        {
            cg.alpha = 0f;
        }
        cg.interactable = show;
        cg.blocksRaycasts = show;
    }

    public void ShowGameOver(bool show)
    {
        // Spawning stops whether the panel is being shown or hidden.
        FindObjectOfType<EnemySpawner>().StopSpawning();
        CanvasGroup cg = gameOverPanel.GetComponent<CanvasGroup>();
        if (show)
        {
            cg.alpha = 1f;
            isGameOver = true;
        }
        else
        {
            cg.alpha = 0f;
        }
        cg.interactable = show;
        cg.blocksRaycasts = show;
    }

    public void ShowVictory(bool show)
    {   
        FindObjectOfType<EnemySpawner>().StopSpawning();
        CanvasGroup cg = victoryPanel.GetComponent<CanvasGroup>();
        if (show)
        {
            cg.alpha = 1f;
            isGameOver = true;
        }
        else
        {
            cg.alpha = 0f;
        }
        cg.interactable = show;
        cg.blocksRaycasts = show;
        // Flags the results panel whether show is true or false; LevelOver's next Update sees the
        // flag and computes stars and coins.
        FindObjectOfType<LevelOver>().show = true;
    }

    public void ShowHideHelpPanel(bool show)
    {
        CanvasGroup cg = helpPanel.GetComponent<CanvasGroup>();
        if (show)
        {
            cg.alpha = 1f;

        }
        else
        {
            cg.alpha = 0f;
        }
        cg.interactable = show;
        cg.blocksRaycasts = show;
    }

    public void ShowHidePrepPanel(bool show)
    {
        CanvasGroup cg = prepPanel.GetComponent<CanvasGroup>();
        if (show)
        {
            // The coin label is refreshed each time the panel opens, since coins can change
            // between visits; the panel needs a child named Coins with a Text below it.
            prepPanel.transform.FindChild("Coins").GetComponentInChildren<Text>().text = coins.ToString();
            cg.alpha = 1f;
        }
        else
        {
            cg.alpha = 0f;
        }
        cg.interactable = show;
        cg.blocksRaycasts = show;
    }

    public void ShowHideShopPanel(bool show)
    {
        CanvasGroup cg = shopPanel.GetComponent<CanvasGroup>();
        if (show)
        {
            shopPanel.transform.FindChild("Coins").GetComponentInChildren<Text>().text = coins.ToString();
            cg.alpha = 1f;
        }
        else
        {
            cg.alpha = 0f;
        }
        cg.interactable = show;
        cg.blocksRaycasts = show;
    }

    public void ShowHideLvlUpPanel(bool show)
    {
        CanvasGroup cg = LvlupPanel.GetComponent<CanvasGroup>();
        if (show)
        {
            cg.alpha = 1;
            // This panel pauses time while open and resumes it when closed; LoadLevel relies on
            // this to hold the level until the player is ready.
            Pause();
        }
        else
        {
            cg.alpha = 0;
            UnPause();
        }
        cg.interactable = show;
        cg.blocksRaycasts = show;
    }

    public void ShowHidePausePanel(bool show)
    {
        CanvasGroup cg = pausePanel.GetComponent<CanvasGroup>();
        if (show)
        {
            cg.alpha = 1;
            Pause();
        }
        else
        {
            cg.alpha = 0;
            UnPause();
        }
        cg.interactable = show;
        cg.blocksRaycasts = show;
    }

    public void ShowHideOptionsPanel(bool show)
    {
        CanvasGroup cg = opitonsPanel.GetComponent<CanvasGroup>();
        if (show)
        {
            cg.alpha = 1;
            Pause();
        }
        else
        {
            cg.alpha = 0;
            UnPause();
        }
        cg.interactable = show;
        cg.blocksRaycasts = show;
    }

    #region help panels

    public void ShowHideHelpOptionsPanel(bool show)
    {
        CanvasGroup cg = helpOpitonsPanel.GetComponent<CanvasGroup>();
        // The tip shows only on the first call with show true; the flag is saved as false at once,
        // so every later call takes the hide branch, even with show true.
        if (show && PlayerPrefsX.GetBool(HELP_PANEL_SHOW, true))
        {
            cg.alpha = 1;
            cg.interactable = true;
            cg.blocksRaycasts = true;
            PlayerPrefsX.SetBool(HELP_PANEL_SHOW, false);
        }
        else
        {
            cg.alpha = 0;
            cg.interactable = false;
            cg.blocksRaycasts = false;
        }
    }

    public void ShowHideArcherOptionsPanel(bool show)
    {
        CanvasGroup cg = archerOpitonsPanel.GetComponent<CanvasGroup>();
        if (show && PlayerPrefsX.GetBool(ARCHER_PANEL_SHOW, true))
        {
            cg.alpha = 1;
            cg.interactable = true;
            cg.blocksRaycasts = true;
            PlayerPrefsX.SetBool(ARCHER_PANEL_SHOW, false);
            // Unlike the help tip, this tip and the two below also pause time while shown.
            Pause();
        }
        else
        {
            cg.alpha = 0;
            cg.interactable = false;
            cg.blocksRaycasts = false;
            // The hide branch resumes time, so a show request after the tip has been seen also
            // sets timeScale to 1.
            UnPause();
        }
    }

    public void ShowHideLvlUpOptionsPanel(bool show)
    {  
        CanvasGroup cg = lvlUpOpitonsPanel.GetComponent<CanvasGroup>();  
            if (show && PlayerPrefsX.GetBool(LVL_UP_PANEL_SHOW, true))
            {
                cg.alpha = 1;
                cg.interactable = true;
                cg.blocksRaycasts = true;
                PlayerPrefsX.SetBool(LVL_UP_PANEL_SHOW, false);
                Pause();
            }
            else
            {
                cg.alpha = 0;
                cg.interactable = false;
                cg.blocksRaycasts = false;
                UnPause();
            }
        
    }

    public void ShowHideDragOptionsPanel(bool show)
    {
        CanvasGroup cg = dragOpitonsPanel.GetComponent<CanvasGroup>();
        if (show && PlayerPrefsX.GetBool(DRAG_PANEL_SHOW, true))
        {
            cg.alpha = 1;
            cg.interactable = true;
            cg.blocksRaycasts = true;
            PlayerPrefsX.SetBool(DRAG_PANEL_SHOW, false);
            Pause();
        }
        else
        {
            cg.alpha = 0;
            cg.interactable = false;
            cg.blocksRaycasts = false;
            UnPause();
        }
    }

    #endregion

    public void OpenGP()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Caltarel+Apps");
    }


    /// <summary>
    /// A new interstitial is made for each load, because one that has been shown cannot be shown
    /// again; the one before it is released first.
    /// </summary>
    public void LoadInterstitial()
    {
        if (interstitialAd != null)
        {
            interstitialAd.Dispose();
        }

        // Create the interstitial unit with a placement ID (generate your own on the Facebook app settings).
        // Use different ID for each ad placement in your game.
        interstitialAd = new InterstitialAd("YOUR_PLACEMENT_ID");

        // Set delegates to get notified on changes or when the user interacts with the ad.
        interstitialAd.Register(gameObject);

        // Only a successful load sets isLoaded; the failure handler just logs, so after a failure
        // ShowInterstitial does nothing until LoadInterstitial is called again.
        interstitialAd.InterstitialAdDidLoad = (delegate ()
        {
            Debug.Log("Interstitial ad loaded.");
            isLoaded = true;
        });

        interstitialAd.InterstitialAdDidFailWithError = (delegate (string error)
        {
            Debug.Log("Interstitial ad failed to load with error: " + error);
        });
        interstitialAd.InterstitialAdWillLogImpression = (delegate ()
        {
            Debug.Log("Interstitial ad logged impression.");
        });
        interstitialAd.InterstitialAdDidClick = (delegate ()
        {
            Debug.Log("Interstitial ad clicked.");
        });

        // Initiate a request to load an ad.
        interstitialAd.LoadAd();
    }

    public void ShowInterstitial()
    {
        // Without a finished load the call does nothing, and no new request is made here; the
        // caller must call LoadInterstitial again.
        if (isLoaded)
        {

            // Call Show to display the loaded interstitial ad.
            interstitialAd.Show();

            // Once you call Show, the loaded instance can no longer be used.
            // An object can only be shown once, after it has loaded. For each ad you show to the user, you need to request a new ad.
            isLoaded = false;
        }
        else
        {

        }
    }

    void OnDestroy()
    {
        // Releases the last ad unit when this object is destroyed.
        if (interstitialAd != null)
        {
            interstitialAd.Dispose();
        }
        Debug.Log("InterstitialAdTest was destroyed!");
    }

    public void ExitGame()
    {
        // Application.Quit has no effect when running in the editor.
        Application.Quit();
    }
}
