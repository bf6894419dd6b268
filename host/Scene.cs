/*
 * Builds the game's scene in code and hands its roots to Engine. Small helpers each make one
 * object or component with the settings this scene uses. Build wires everything together: prefabs
 * first, then the roots, with the two canvases holding the menu and in-game panels. Cross
 * references are set as fields on the game's components and as persistent button listeners that
 * name methods as strings. Nothing is live until the final loop adds the roots to Engine.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the scene of shared/scene.md on the engine stand-in: what Unity's scene file would hold.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Unity's built-in UI layer index. It is given to both canvases, every archer button and the
    /// castle spots; New copies a parent's layer to children made afterwards.
    /// </summary>
    const int UILayer = 5;

    /// <summary>
    /// Children take the parent's layer and are parented with worldPositionStays false, so x and y
    /// are local offsets from the parent. An object made inactive here still takes its place in the
    /// tree.
    /// </summary>
    static GameObject New(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.layer = parent.layer;
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A sprite carries only a name, which Player's Describe prints for images.
    /// </summary>
    static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }

    static Image Image(GameObject go, string sprite = null)
    {
        Image image = go.AddComponent<Image>();
        image.sprite = sprite == null ? null : Sprite(sprite);
        return image;
    }

    static Text Text(GameObject parent, string name, string text = "")
    {
        Text t = New(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// A button with its OnClick list: pairs of target and method, a method's argument after it.
    /// </summary>
    static Button Button(GameObject parent, string name, params object[] calls)
    {
        GameObject go = New(name, parent);
        Button button = go.AddComponent<Button>();
        // The image's sprite is the button's name in lower case, so 'Play' gets 'play'.
        button.image = Image(go, name.ToLowerInvariant());
        for (int i = 0; i < calls.Length; i += 2)
        {
            // An entry after a method name that is not a Unity Object is that method's argument.
            // Targets must be Objects because of the cast, so this tells 'method, argument,
            // target' apart from 'method, target'. For example, (am, "PlayBtnOk", gm,
            // "ShowHideMenuPanel", false, gm, "ShowLevelSelectPanel") adds PlayBtnOk(),
            // ShowHideMenuPanel(false) and ShowLevelSelectPanel().
            bool hasArg = i + 2 < calls.Length && !(calls[i + 2] is Object);
            button.onClick.AddPersistentListener((Object)calls[i], (string)calls[i + 1], hasArg ? new[] { calls[i + 2] } : new object[0]);
            // Skips past the argument too, so the next i += 2 lands on the next target.
            if (hasArg) i++;
        }
        return button;
    }

    static GameObject Panel(GameObject parent, string name, bool shown)
    {
        GameObject go = New(name, parent);
        CanvasGroup cg = go.AddComponent<CanvasGroup>();
        cg.alpha = shown ? 1 : 0;
        // A hidden panel is transparent, not interactable and lets raycasts through, all at once;
        // Player's Shown and Refusal test exactly these flags.
        cg.interactable = cg.blocksRaycasts = shown;
        return go;
    }

    /// <summary>
    /// Box size in world units, centred at the offset from the object's position.
    /// </summary>
    static Collider2D Box(GameObject go, float w, float h, bool trigger, float ox = 0, float oy = 0)
    {
        Collider2D c = go.AddComponent<Collider2D>();
        c.size = new Vector2(w, h);
        c.offset = new Vector2(ox, oy);
        c.isTrigger = trigger;
        return c;
    }

    static Rigidbody2D Body(GameObject go, float gravity)
    {
        Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
        rb.gravityScale = gravity;
        return rb;
    }

    static Animator Animator(GameObject go, params AnimatorClip[] clips)
    {
        Animator a = go.AddComponent<Animator>();
        a.clips.AddRange(clips);
        return a;
    }

    static AnimatorClip Clip(string parameter, string field, float length, string speedParameter = null)
    {
        return new AnimatorClip { parameter = parameter, field = field, length = length, speedParameter = speedParameter };
    }

    static AudioClip Audio(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// All arrow prefabs share the 'proj' tag, gravity scale 1 and a 0.5 by 0.2 trigger box; the
    /// fire arrow is the only one given nonzero periodic damage (2).
    /// </summary>
    static GameObject Arrow(string name, float periodic)
    {
        GameObject go = New(name);
        go.tag = "proj";
        go.AddComponent<Projectile>().perodicDamage = periodic;
        Body(go, 1);
        Box(go, 0.5f, 0.2f, true);
        return go;
    }

    /// <summary>
    /// Every monster gets the same build: an HpBar child 1.2 above it, slow and fireup materials,
    /// three animator clips, a body with gravity scale 0, a 1 by 2.2 box that is not a trigger, an
    /// enemy_hit sound and a SpriteRenderer. Only monsters given an explosion also get a Bomber.
    /// </summary>
    static Enemy Monster(string name, float health, int hitDmg, GameObject blood, GameObject explosion = null)
    {
        GameObject go = New(name);
        go.tag = "enemy";
        Enemy enemy = go.AddComponent<Enemy>();
        enemy.health = health;
        enemy.hitDmg = hitDmg;
        enemy.hpBar = New("HpBar", go, 0, 1.2f);
        enemy.bloodSplash = blood;
        enemy.slow_material = new Material { name = "slow" };
        enemy.fireup_material = new Material { name = "fireup" };
        Animator(go, Clip("die", "destroy", 0.5f), Clip("hit", "hit", 1f), Clip("shock", "schocked", 0.3f));
        Body(go, 0);
        Box(go, 1, 2.2f, false);
        go.AddComponent<AudioSource>().clip = Audio("enemy_hit");
        go.AddComponent<SpriteRenderer>();
        if (explosion != null) go.AddComponent<Bomber>().explosion = explosion;
        return enemy;
    }

    /// <summary>
    /// Hint panels start hidden and hold one Close button. Its second listener is the GameManager
    /// method named 'ShowHide' plus the panel name, called with false, so 'DragOptionsPanel' calls
    /// ShowHideDragOptionsPanel(false).
    /// </summary>
    static GameObject HintPanel(GameObject parent, string name, GameManager gm, AudioManager am)
    {
        GameObject panel = Panel(parent, name, false);
        Button(panel, "Close", am, "PlayBtnBack", gm, "ShowHide" + name, false);
        return panel;
    }

    /// <summary>
    /// Puts the scene's roots into the engine, which wakes them.
    /// </summary>
    public static void Build()
    {
        // Prefabs: kept out of the scene until instantiated.
        GameObject blood = New("BloodSplash"), hit = New("Hit");
        // The explosion prefab is tagged 'object' and has a body with gravity scale 0 and a 1.5
        // square trigger box; the Bomber monster below carries it.
        GameObject explosion = New("Explosion");
        explosion.tag = "object";
        explosion.AddComponent<Explosion>();
        Body(explosion, 0);
        Box(explosion, 1.5f, 1.5f, true);
        GameObject[] arrows = { Arrow("LightArrow", 0), Arrow("IronArrow", 0), Arrow("FireArrow", 2) };
        // Every monster name here is also a key in the score table in Utils.
        Enemy[] enemies = { Monster("Warior", 30, 10, blood), Monster("Shieldman", 50, 10, blood), Monster("Spearman", 40, 15, blood), Monster("Bomber", 20, 30, blood, explosion) };
        Enemy[] bosses = { Monster("Giant", 200, 25, blood), Monster("Stone Giant", 300, 30, blood), Monster("Twins", 250, 25, blood), Monster("Boss", 400, 40, blood) };

        // Spell prefabs. Their order in ws.spellPrefabs below is the index that
        // SpellSelect.CastSpell takes and that each spell button passes.
        GameObject freeze = New("Freeze");
        freeze.AddComponent<Freeze>();
        Box(freeze, 1.5f, 3, true);
        GameObject fireExplosion = New("FireExplosion");
        fireExplosion.AddComponent<Explosion>();
        Box(fireExplosion, 3, 3, true);
        GameObject fireball = New("Fireball");
        Fireball fb = fireball.AddComponent<Fireball>();
        fb.damage = 30;
        fb.explosion = fireExplosion;
        Body(fireball, 1);
        Box(fireball, 0.5f, 0.5f, true);
        GameObject lighting = New("Lighting");
        lighting.AddComponent<Lighting>();
        Animator(lighting, Clip(null, "destroy", 0.5f));
        Box(lighting, 1.5f, 4, true);

        GameObject archer = New("Archer");
        Archer arch = archer.AddComponent<Archer>();
        Animator(archer, Clip("shoot", "shoot", 1, "atackSpeed"));
        // The archer's trigger box is 17 wide and 8 high, offset 8.5 left and 2 down, so it spans
        // from the archer's x to 17 units left of it.
        Box(archer, 17, 8, true, -8.5f, -2);
        New("ArrowSpawn", archer, 0.3f, -0.3f);
        Button(archer, "ModeBtn", arch, "SelectShotMode");
        Button(archer, "ArrowsBtn", arch, "SelectArrow");
        arch.autoShotBtn = Button(archer, "AutoShot", arch, "AutoShooting").gameObject;
        arch.manualShotBtn = Button(archer, "ManualShot", arch, "ManualShooting").gameObject;
        // Arrow0 to Arrow2 get no listeners here.
        arch.arrowBtns = Enumerable.Range(0, 3).Select(i => Button(archer, "Arrow" + i)).ToArray();
        // Runs after all archer buttons exist, because New gave them the archer's layer when they
        // were made.
        foreach (Button b in archer.GetComponentsInChildren<Button>()) b.gameObject.layer = UILayer;

        // Scene roots, in the order Unity would list them.
        GameObject gmObject = New("GameManager");
        // GameManager, AudioManager and an AudioSource share this one object. Many buttons below
        // list an AudioManager call before their GameManager calls.
        GameManager gm = gmObject.AddComponent<GameManager>();
        AudioManager am = gmObject.AddComponent<AudioManager>();
        gmObject.AddComponent<AudioSource>();
        am.btnOk = Audio("btn_ok");
        am.btnBack = Audio("btn_back");
        am.menuSelect = Audio("menu_select");
        am.coins = Audio("coins");
        am.arrowShot = Audio("arrow_shot");
        am.enemyHit = Audio("enemy_hit");

        GameObject cam = New("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        GameObject events = New("EventSystem");
        events.AddComponent<EventSystem>();
        // SpellSelect.CastSpell instantiates each spell at this object's position.
        GameObject aim = New("Aim", null, 0, -0.75f);
        aim.AddComponent<Aim>();
        WeaponSelector ws = New("WeaponSelector").AddComponent<WeaponSelector>();
        ws.arrowPrefabs = arrows;
        ws.arrowSprites = new[] { Sprite("arrow_light"), Sprite("arrow_iron"), Sprite("arrow_fire") };
        ws.spellPrefabs = new[] { freeze, fireball, lighting };
        ws.spellSprites = new[] { Sprite("spell_freeze"), Sprite("spell_fireball"), Sprite("spell_lighting") };
        SpellSelect spells = New("SpellSelect").AddComponent<SpellSelect>();
        // spellBtns is filled later, once the HUD's spell bar exists.
        spells.ws = ws;

        // Main menu canvas.
        GameObject menuCanvas = New("MainMenuCanvas");
        // The layer is set before any child is made, so every menu object inherits it through New.
        menuCanvas.layer = UILayer;
        gm.mainMenuCanvas = menuCanvas.AddComponent<Canvas>();
        // The order of panels under the canvas is the order Player.Cover uses: a later shown panel
        // covers earlier ones. MenuPanel, the only panel shown at the start, comes first.
        gm.menuPanel = Panel(menuCanvas, "MenuPanel", true);
        Button(gm.menuPanel, "Play", am, "PlayBtnOk", gm, "ShowHideMenuPanel", false, gm, "ShowLevelSelectPanel");
        Button(gm.menuPanel, "Help", am, "PlayBtnOk", gm, "ShowHideHelpPanel", true);
        Button(gm.menuPanel, "Options", am, "PlayBtnOk", gm, "ShowHideOptionsPanel", true);
        Button(gm.menuPanel, "Shop", am, "PlayBtnOk", gm, "ShowHideShopPanel", true);
        Button(gm.menuPanel, "MoreGames", am, "PlayBtnOk", gm, "OpenGP");
        Button(gm.menuPanel, "Exit", am, "PlayBtnOk", gm, "ExitGame");

        gm.levelSelectPanel = Panel(menuCanvas, "LevelSelectPanel", false);
        LevelSelector ls = gm.levelSelectPanel.AddComponent<LevelSelector>();
        ls.gm = gm;
        ls.flagSprites = new[] { "flag_locked", "flag_0", "flag_1", "flag_2", "flag_3", "flag_available", "flag_boss" }.Select(Sprite).ToArray();
        ls.levels = New("Levels", gm.levelSelectPanel).transform;
        // Level buttons are named by number, such as '3', and carry no listeners here.
        for (int i = 1; i <= 24; i++) Button(ls.levels.gameObject, i.ToString());
        Button(gm.levelSelectPanel, "Prep", am, "PlayBtnOk", gm, "ShowHidePrepPanel", true);
        Button(gm.levelSelectPanel, "Back", am, "PlayBtnBack", gm, "HideLevelSelectPanel", gm, "ShowHideMenuPanel", true);

        gm.helpPanel = Panel(menuCanvas, "HelpPanel", false);
        Help help = gm.helpPanel.AddComponent<Help>();
        help.monsters = new[] { "Bat Bomber", "Bat Warior", "Bomber", "Boss", "Giant", "Shaman", "Shieldman", "Spearman", "Stone Giant", "Twins", "Warior" }.Select(Sprite).ToArray();
        help.monster = Image(New("Monster", gm.helpPanel));
        help.name = Text(gm.helpPanel, "Name");
        help.desc = Text(gm.helpPanel, "Desc");
        help.arrowR = Button(gm.helpPanel, "Right", help, "ArrowRight");
        help.arrowL = Button(gm.helpPanel, "Left", help, "ArrowLeft");
        Button(gm.helpPanel, "Close", am, "PlayBtnBack", gm, "ShowHideHelpPanel", false);

        gm.opitonsPanel = Panel(menuCanvas, "OptionsPanel", false);
        Options options = gm.opitonsPanel.AddComponent<Options>();
        options.mute_on = Sprite("mute_on");
        options.mute_off = Sprite("mute_off");
        options.btn_on = Sprite("btn_on");
        options.btn_off = Sprite("btn_off");
        options.muteBtn = Button(gm.opitonsPanel, "Mute", options, "MuteSound").image;
        options.muteBtn.sprite = options.mute_off;
        options.volume = New("Volume", gm.opitonsPanel).AddComponent<Slider>();
        // The start value is set before the listener is added, so ChangeVolume is not yet
        // registered when it is set.
        options.volume.value = 0.5f;
        options.volume.onValueChanged.AddPersistentListener(options, "ChangeVolume");
        // Auto and Manual both call SetAutoShooting, with true and false; Manual also shows the
        // drag hint panel.
        options.auto = Button(gm.opitonsPanel, "Auto", options, "SetAutoShooting", true).image;
        options.manual = Button(gm.opitonsPanel, "Manual", options, "SetAutoShooting", false, gm, "ShowHideDragOptionsPanel", true).image;
        Button(gm.opitonsPanel, "Close", am, "PlayBtnBack", gm, "ShowHideOptionsPanel", false);

        gm.shopPanel = Panel(menuCanvas, "ShopPanel", false);
        Text(New("Coins", gm.shopPanel), "Text");
        Button(gm.shopPanel, "Close", am, "PlayBtnBack", gm, "ShowHideShopPanel", false);

        gm.prepPanel = Panel(menuCanvas, "PrepPanel", false);
        Preparations prep = gm.prepPanel.AddComponent<Preparations>();
        prep.wall = Button(gm.prepPanel, "Wall", am, "PlayCoins", prep, "UpgradeWall");
        prep.speedAtack = Button(gm.prepPanel, "SpeedAtack", am, "PlayCoins", prep, "UpgradeAtackSpeed");
        prep.exp = Button(gm.prepPanel, "Exp", am, "PlayCoins", prep, "UpgradeExp");
        prep.magic = Button(gm.prepPanel, "Magic", am, "PlayCoins", prep, "UpgradeCD");
        prep.archer1 = Button(gm.prepPanel, "Archer1", am, "PlayCoins", prep, "UpgradeAddArcher");
        prep.coins = Text(New("Coins", gm.prepPanel), "Text");
        Button(gm.prepPanel, "Close", am, "PlayBtnBack", gm, "ShowHidePrepPanel", false);

        // Game canvas.
        GameObject gameCanvas = New("GameCanvas");
        gameCanvas.layer = UILayer;
        gm.gameCanvas = gameCanvas.AddComponent<Canvas>();
        // HUD has no CanvasGroup, so it never counts as a covering panel. As the first child of
        // GameCanvas, its controls, such as Pause, are covered by any shown game panel.
        GameObject hud = New("HUD", gameCanvas);
        Text score = Text(hud, "Score");
        // GameManager holds the score text's Animator, not the Text itself.
        gm.scoreTxt = Animator(score.gameObject);
        Slider fortHp = New("FortHp", hud).AddComponent<Slider>();
        Slider waveHp = New("WaveHp", hud).AddComponent<Slider>();
        Slider xp = New("Xp", hud).AddComponent<Slider>();
        // WaveInfo starts inactive, so it and its WaveText are absent from Show until something
        // activates it.
        Text waveText = Text(New("WaveInfo", hud, active: false), "WaveText");
        Button(hud, "Pause", gm, "ShowHidePausePanel", true);
        // ArrBtn is inactive from the start. Its Button gets two listeners below: one shows the
        // level-up panel and the other deactivates ArrBtn itself.
        GameObject arrBtn = New("ArrBtn", hud, active: false);
        Button(hud, "ArrowBtn");

        gm.LvlupPanel = Panel(gameCanvas, "LvlUpPanel", false);
        Button arrBtnButton = arrBtn.AddComponent<Button>();
        arrBtnButton.image = Image(arrBtn, "arrbtn");
        arrBtnButton.onClick.AddPersistentListener(gm, "ShowHideLvlUpPanel", true);
        arrBtnButton.onClick.AddPersistentListener(arrBtn, "SetActive", false);
        GameObject spellBar = New("Spells", hud);
        // Each spell button passes its own index to CastSpell, in the same order as
        // ws.spellPrefabs.
        spells.spellBtns = new[] { "Freeze", "Fireball", "Lighting" }.Select((s, i) => Button(spellBar, s, spells, "CastSpell", i)).ToArray();

        LevelUp lu = gm.LvlupPanel.AddComponent<LevelUp>();
        lu.ws = ws;
        lu.xpSlider = xp;
        lu.arrBtn = arrBtn;
        lu.pts = Text(gm.LvlupPanel, "Pts");
        lu.arrowOptions = Enumerable.Range(0, 3).Select(i => Option(gm.LvlupPanel, "ArrowOption" + i)).ToList();
        lu.spellOptions = Enumerable.Range(0, 3).Select(i => Option(gm.LvlupPanel, "SpellOption" + i)).ToList();
        // Ok hides the level-up panel, then in order calls ActiveSelectedSpells, LoadInterstitial
        // and shows the help hint panel.
        lu.Ok = Button(gm.LvlupPanel, "Ok", gm, "ShowHideLvlUpPanel", false, spells, "ActiveSelectedSpells", gm, "LoadInterstitial", gm, "ShowHideHelpOptionsPanel", true);

        gm.arrowSelectpanel = Panel(gameCanvas, "ArrowSelectPanel", false);
        ArrowSelect arrowSelect = gm.arrowSelectpanel.AddComponent<ArrowSelect>();
        lu.arrSelect = arrowSelect;
        // Found by name, so it relies on the 'ArrowBtn' button made earlier in HUD.
        arrowSelect.arrowBtn = hud.transform.Find("ArrowBtn").GetComponent<Image>();
        hud.transform.Find("ArrowBtn").GetComponent<Button>().onClick.AddPersistentListener(arrowSelect, "ShowSelectArrowPanel");
        // One button for each name of LevelUp.ArrowType, in the enum's order.
        arrowSelect.buttons = System.Enum.GetNames(typeof(LevelUp.ArrowType)).Select(n => Button(gm.arrowSelectpanel, n)).ToArray();
        arrowSelect.toggles = Enumerable.Range(0, 6).Select(i => New("T" + i, gm.arrowSelectpanel).AddComponent<Toggle>()).ToArray();
        arrowSelect.play = Button(gm.arrowSelectpanel, "Play", arrowSelect, "Play");
        // Play starts locked, so pressing it is refused as not interactable.
        arrowSelect.play.interactable = false;
        Button(gm.arrowSelectpanel, "Exit", arrowSelect, "Exit");

        // Made before the game-over and victory panels so their buttons can target
        // Castle.ActiveSpots; its tag, image, collider and spots are set further down.
        GameObject castleObject = New("Castle", null, 8, -0.5f);
        Castle castle = castleObject.AddComponent<Castle>();
        gm.castle = castle;

        gm.gameOverPanel = Panel(gameCanvas, "GameOverPanel", false);
        Button(gm.gameOverPanel, "Retry", gm, "ShowInterstitial", gm, "LevelRestart", castle, "ActiveSpots", true);
        Button(gm.gameOverPanel, "Back", am, "PlayBtnBack", gm, "ShowInterstitial", gm, "Back", castle, "ActiveSpots", true);

        gm.victoryPanel = Panel(gameCanvas, "VictoryPanel", false);
        LevelOver lo = gm.victoryPanel.AddComponent<LevelOver>();
        lo.starsSprites = Enumerable.Range(0, 4).Select(i => Sprite("stars_" + i)).ToArray();
        lo.starsImg = Image(New("StarsImg", gm.victoryPanel));
        lo.scoreTxt = Text(gm.victoryPanel, "ScoreTxt");
        lo.ls = ls;
        lo.okBtn = Button(gm.victoryPanel, "Ok", lo, "HideLevelOver", gm, "Back", castle, "ActiveSpots", true);

        gm.pausePanel = Panel(gameCanvas, "PausePanel", false);
        Button(gm.pausePanel, "Resume", gm, "ShowHidePausePanel", false);
        Button(gm.pausePanel, "Restart", gm, "ShowHidePausePanel", false, gm, "LevelRestart", castle, "ActiveSpots", true);
        Button(gm.pausePanel, "Back", am, "PlayBtnBack", gm, "ShowHidePausePanel", false, gm, "Back", castle, "ActiveSpots", true);

        gm.helpOpitonsPanel = HintPanel(gameCanvas, "HelpOptionsPanel", gm, am);
        gm.archerOpitonsPanel = HintPanel(gameCanvas, "ArcherOptionsPanel", gm, am);
        gm.lvlUpOpitonsPanel = HintPanel(gameCanvas, "LvlUpOptionsPanel", gm, am);
        gm.dragOpitonsPanel = HintPanel(gameCanvas, "DragOptionsPanel", gm, am);

        // The fort and its archer spots.
        castleObject.tag = "castle";
        Image(castleObject);
        Box(castleObject, 2, 5, false);
        castle.hpSlider = fortHp;
        castle.archer = archer;
        castle.hitPrefab = hit;
        GameObject addArcher = New("AddArcher", castleObject, 0, 3);
        castle.addArcherImage = Image(addArcher, "add_archer");
        Animator(New("Sign", addArcher));
        // Four spots at local x -0.6, 0, 0.6 and 1.2, each 1.8 up. They are buttons outside every
        // canvas, so Player.Cover treats any shown panel as covering them.
        for (int i = 0; i < 4; i++)
        {
            GameObject spot = Button(castleObject, "Spot" + (i + 1)).gameObject;
            spot.transform.localPosition = new Vector3(-0.6f + 0.6f * i, 1.8f, 0);
            spot.tag = "archerSpot";
            spot.layer = UILayer;
            Animator(spot);
        }

        GameObject spawnerObject = New("EnemySpawner", null, -9, -1.5f);
        EnemySpawner spawner = spawnerObject.AddComponent<EnemySpawner>();
        Box(spawnerObject, 1, 3, true);
        // Both lists are filled from the monster prefabs made at the top.
        spawner.enemies = enemies.ToList();
        spawner.bosses = bosses.ToList();
        spawner.waveHpSlider = waveHp;
        spawner.xpSlider = xp;
        spawner.waveText = waveText;

        // These ten roots are added in this order. Prefabs, including the archer built above, are
        // not in the list.
        foreach (GameObject root in new[] { gmObject, cam, events, aim, ws.gameObject, spells.gameObject, menuCanvas, gameCanvas, castleObject, spawnerObject })
            Engine.Add(root);
    }

    /// <summary>
    /// One upgrade row: an icon image, a name text, an UpgradeLvl child holding a Text named
    /// 'Text', and an Upgrade button with no listeners.
    /// </summary>
    static GameObject Option(GameObject parent, string name)
    {
        GameObject option = New(name, parent);
        Image(New("icon", option));
        Text(option, "name");
        Text(New("UpgradeLvl", option), "Text");
        Button(option, "Upgrade");
        return option;
    }
}
