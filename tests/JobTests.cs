/*
 * Plays the game through the host's text commands, such as click, tap, wait, slide and toggle,
 * then checks what the scene holds: sprite names, texts, slider values, panel alpha, component
 * fields, the game's statics and printed console lines. Each test starts from Play's setup, with
 * reset statics and a PlayerPrefs file of its own. Calling Start again restarts the program on
 * that file, which is how saved progress and options are checked. Ok fails unless every command
 * answers ok, while Do only returns the last answer, used to expect a refusal or to close a panel
 * that may not be shown.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of shared/jobs.md, played through the host's commands.
/// </summary>
public class JobTests : Play
{
    /// <summary>
    /// Path prefixes that the commands and lookups below extend with a child name; Archer reaches
    /// into the archer that placing spawns under the castle, named as a clone.
    /// </summary>
    const string Hud = "GameCanvas/HUD/", Archer = "Castle/Archer(Clone)/", Prep = "MainMenuCanvas/PrepPanel/", Opt = "MainMenuCanvas/OptionsPanel/";

    [Fact]
    public void J01_LevelMap()
    {
        Ok("click MainMenuCanvas/MenuPanel/Play");
        Assert.Equal("flag_available", Sprite(Map + "Levels/1"));
        Assert.Equal("flag_boss", Sprite(Map + "Levels/6"));
        // Before any win only level 1 can be entered, so level 2 answers refused.
        Assert.StartsWith("refused", Do("click " + Map + "Levels/2"));
        WinLevel1();
        Ok("click GameCanvas/VictoryPanel/Ok");
        // Restarting on the same PlayerPrefs proves the win was saved: level 1 keeps its
        // three-star flag, and level 2 becomes available and opens.
        Start();
        Assert.Equal("flag_3", Sprite(Map + "Levels/1"));
        Assert.Equal("flag_available", Sprite(Map + "Levels/2"));
        Ok("click MainMenuCanvas/MenuPanel/Play", "click " + Map + "Levels/2");
    }

    [Fact]
    public void J02_StartLevel()
    {
        Ok("click MainMenuCanvas/MenuPanel/Play", "click " + Map + "Levels/1");
        EnemySpawner spawner = UnityEngine.Object.FindObjectOfType<EnemySpawner>();
        // Opening level 1 loads its two waves into the spawner, each compared as its numbers
        // joined by commas, and shows the level-up panel with the game stopped at time scale 0.
        Assert.Equal(new[] { "2,0,0,0", "2,1,0,0" }, spawner.waves.Select(w => string.Join(",", w.wave)));
        Assert.True(Shown("GameCanvas/LvlUpPanel"));
        Assert.False(Shown("MainMenuCanvas/LevelSelectPanel"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void J03_LevelUp()
    {
        Ok("click MainMenuCanvas/MenuPanel/Play", "click " + Map + "Levels/1");
        Ok("click " + LvlUp + "ArrowOption0/Upgrade", "click " + LvlUp + "ArrowOption0/Upgrade", "click " + LvlUp + "SpellOption1/Upgrade");
        Assert.Equal("2", Get<Text>(LvlUp + "ArrowOption0/UpgradeLvl/Text").text);
        // With one of the opening points still unspent, Ok is refused; the next upgrade brings Pts
        // to 0, after which a further upgrade is refused instead.
        Assert.StartsWith("refused", Do("click " + LvlUp + "Ok"));
        Ok("click " + LvlUp + "SpellOption0/Upgrade");
        Assert.Equal("0", Get<Text>(LvlUp + "Pts").text);
        Assert.StartsWith("refused", Do("click " + LvlUp + "ArrowOption1/Upgrade"));
        WeaponSelector ws = UnityEngine.Object.FindObjectOfType<WeaponSelector>();
        // Only the first arrow option was bought, so the first slot holds arrow 0 and -1 marks the
        // two empty slots.
        Assert.Equal(new[] { 0, -1, -1 }, ws.selectedArrows);
        Assert.Equal(1, UnityEngine.Object.FindObjectOfType<LevelUp>().arrowsDmg[0][0]);
        Ok("click " + LvlUp + "Ok", "click GameCanvas/HelpOptionsPanel/Close");
        PlaceArcher();
        // Ten seconds of play earn a new point: the level-up hint appears and Pts shows 1, and the
        // HUD's ArrBtn then reopens the panel and hides itself.
        Do("wait 10");
        Assert.True(Shown("GameCanvas/LvlUpOptionsPanel"));
        Assert.Equal("1", Get<Text>(LvlUp + "Pts").text);
        Ok("click GameCanvas/LvlUpOptionsPanel/Close", "click " + Hud + "ArrBtn");
        Assert.True(Shown("GameCanvas/LvlUpPanel"));
        Assert.False(player.Find(Hud + "ArrBtn").activeSelf);
    }

    [Fact]
    public void J04_PlaceArchers()
    {
        StartLevel();
        // A short wait lets the level start, so the AddArcher marker is shown while no enemies
        // spawn yet.
        Do("wait 0.1");
        Assert.True(player.Find("Castle/AddArcher").activeSelf);
        EnemySpawner spawner = UnityEngine.Object.FindObjectOfType<EnemySpawner>();
        Assert.False(spawner.spawn);
        // Placing the one allowed archer puts it at Spot3's position, compared after rounding to
        // two places since float positions are not exact; it also starts spawning, hides AddArcher
        // and makes a second spot refuse.
        PlaceArcher("Spot3");
        Vector3 archer = player.Find("Castle/Archer(Clone)").transform.position;
        Assert.Equal((7.9f, 1.8f), ((float)System.Math.Round(archer.x, 2), (float)System.Math.Round(archer.y, 2)));
        Assert.True(spawner.spawn);
        Assert.StartsWith("refused", Do("click Castle/Spot1"));
        Assert.False(player.Find("Castle/AddArcher").activeSelf);
    }

    [Fact]
    public void J05_Waves()
    {
        StartLevel();
        PlaceArcher();
        Do("wait 1.5");
        Assert.Contains("WAVE Nr: 1", Get<Text>(Hud + "WaveInfo/WaveText").text);
        Slider waveHp = Get<Slider>(Hud + "WaveHp");
        // After 1.5 s the first wave runs with a WaveHp maximum of 60; three seconds later both of
        // its enemies are out and part of that health has been shot away.
        Assert.Equal(60, waveHp.maxValue);
        Do("wait 3");
        Assert.Equal(2, Enemies().Length);
        Assert.InRange(waveHp.value, 1, 50);
        // The level-up hint raised during the first wave is closed, and a second later the second
        // wave runs with a WaveHp maximum of 110.
        Do("wait 5", "click GameCanvas/LvlUpOptionsPanel/Close", "wait 1");
        Assert.Contains("WAVE Nr: 2", Get<Text>(Hud + "WaveInfo/WaveText").text);
        Assert.Equal(110, waveHp.maxValue);
    }

    [Fact]
    public void J06_ArchersShoot()
    {
        StartLevel();
        PlaceArcher();
        Do("wait 2.5");
        // One light arrow has hit the first enemy, leaving it at 20 health; the arrow that stuck
        // has lost its Rigidbody2D and rests pointing between 180 and 200 degrees.
        Assert.Equal(20, Enemies()[0].health);
        GameObject stuck = UnityEngine.Object.FindObjectsOfType<Projectile>().Single().gameObject;
        Assert.Null(stuck.GetComponent<Rigidbody2D>());
        Assert.InRange(stuck.transform.rotation.eulerAngles.z, 180, 200);
        // The kill, 2.5 s later, raises the HUD score to 10.
        Do("wait 2.5");
        Assert.Equal("10", Get<Text>(Hud + "Score").text);
    }

    [Fact]
    public void J06_IronArrowsGoThroughFireArrowsBurn()
    {
        StartLevel(1, "ArrowOption1", "ArrowOption2", "SpellOption0", "SpellOption1");
        PlaceArcher();
        Do("wait 2.5");
        Assert.Equal(20, Enemies()[0].health);
        // Here the points go on the second and third arrow options, and none of their arrows
        // sticks: each keeps its Rigidbody2D after the first hit.
        Assert.All(UnityEngine.Object.FindObjectsOfType<Projectile>(), p => Assert.NotNull(p.GetComponent<Rigidbody2D>()));
        // Picking the archer's second arrow and firing one manual shot gives the hit enemy the
        // fireup material within 1.2 s.
        Ok("click " + Archer + "ArrowsBtn", "click " + Archer + "Arrow1", "click " + Archer + "ModeBtn", "click " + Archer + "ManualShot");
        Do("wait 1.2");
        Enemy burning = Enemies()[0];
        Assert.Equal("fireup", burning.GetComponent<SpriteRenderer>().material.name);
    }

    [Fact]
    public void J07_ArcherControls()
    {
        // Auto is chosen in the options before the level, so the archer aims by itself and its
        // light arrows fly at 181 to 200 degrees.
        Ok("click MainMenuCanvas/MenuPanel/Options", "click " + Opt + "Auto", "click " + Opt + "Close");
        StartLevel();
        PlaceArcher();
        Ok("wait 2.5");
        Assert.All(Angles("LightArrow(Clone)"), a => Assert.InRange(a, 181, 200));
        // In manual mode the tap at pixel (960, 1070) maps back through Tap's formula to world
        // point (0, about 5.52), near the top middle of the screen, and the arrows aimed at it fly
        // at 150 to 179 degrees.
        Ok("click " + Archer + "ModeBtn", "click " + Archer + "ManualShot", "tap 960 1070", "wait 1.2");
        Assert.All(Angles("LightArrow(Clone)"), a => Assert.InRange(a, 150, 179));
        Ok("click " + Archer + "ModeBtn", "click " + Archer + "AutoShot", "wait 1.2");
        Assert.All(Angles("LightArrow(Clone)"), a => Assert.InRange(a, 181, 200));
        Ok("click " + Archer + "ArrowsBtn");
        // The default points chose two arrow kinds, so the arrow menu shows the fire arrow second
        // and hides a third button; choosing it hides the menu again, and the next shots are fire
        // arrows.
        Assert.Equal("arrow_fire", Sprite(Archer + "Arrow1"));
        Assert.False(player.Find(Archer + "Arrow2").activeSelf);
        Ok("click " + Archer + "Arrow1", "wait 1.2");
        Assert.False(player.Find(Archer + "Arrow1").activeSelf);
        Assert.All(Angles("FireArrow(Clone)"), a => Assert.InRange(a, 181, 200));
    }

    /// <summary>
    /// The angles of the arrows of this name that are shot and not yet gone; one is shot a second.
    /// </summary>
    static float[] Angles(string arrow)
    {
        // Reads each matching projectile's z rotation in degrees; NotEmpty makes a test fail when
        // no such arrow is in flight, since Assert.All over an empty array would pass.
        float[] angles = UnityEngine.Object.FindObjectsOfType<Projectile>().Where(p => p.name == arrow).Select(p => p.transform.rotation.eulerAngles.z).ToArray();
        Assert.NotEmpty(angles);
        return angles;
    }

    [Fact]
    public void J08_Spells()
    {
        // Magic is bought in the preparations first, and the spell points go on all three spells.
        Ok("click MainMenuCanvas/MenuPanel/Play", "click " + Map + "Prep", "click " + Prep + "Magic", "click " + Prep + "Close");
        StartLevel(1, "ArrowOption0", "SpellOption0", "SpellOption1", "SpellOption2");
        PlaceArcher();
        Do("wait 1.2");
        Enemy enemy = Enemies()[0];
        Slider waveHp = Get<Slider>(Hud + "WaveHp");
        Tap(enemy.transform.position);
        Ok("click " + Hud + "Spells/Lighting", "wait 0.1");
        // The tap at the enemy's screen point precedes the lightning; 0.1 s after the cast the
        // enemy stands still.
        Assert.Equal(0, enemy.GetComponent<Rigidbody2D>().velocity.x);
        Do("wait 0.4");
        // By 0.5 s the wave has dropped from 60 to 50 health and the enemy walks again at speed 1.
        Assert.Equal(50, waveHp.value);
        Assert.Equal(1, enemy.GetComponent<Rigidbody2D>().velocity.x);
        Ok("click " + Hud + "Spells/Freeze");
        Do("wait 0.1");
        Assert.True(enemy.isFrozen);
        Ok("click " + Hud + "Spells/Fireball");
        Do("wait 0.3");
        // The fireball brings the wave to at most 20 health, and useCount has counted all three
        // casts.
        Assert.True(waveHp.value <= 20);
        Assert.Equal(3, SpellSelect.useCount);
        // The frozen enemy that the fireball killed dies where it stands.
        float x = enemy.transform.position.x;
        Do("wait 0.1");
        Assert.Equal(x, enemy.transform.position.x);
        Do("wait 2.7");
        // Counting every wait since the lightning was cast gives 3.7 s, and it is still refused;
        // 0.4 s later, 4.1 s after the cast, it is ready again, so its cooldown here ends between
        // those two times.
        Assert.StartsWith("refused", Do("click " + Hud + "Spells/Lighting"));
        Do("wait 0.4");
        Ok("click " + Hud + "Spells/Lighting");
    }

    [Fact]
    public void J09_TheFort()
    {
        StartLevel();
        PlaceArcher();
        // After the tap near the top middle of the screen, the enemies reach the fort: by 18 s its
        // hp is between 1 and 149, and the FortHp slider shows the same value.
        Do("tap 960 1070", "wait 18");
        Castle castle = UnityEngine.Object.FindObjectOfType<Castle>();
        Assert.InRange(castle.hp, 1, 149);
        Assert.Equal(castle.hp, Get<Slider>(Hud + "FortHp").value);
        Do("wait 10");
        // Ten seconds more bring the last fort sprite and the game-over panel.
        Assert.Equal("fort1_3", Sprite("Castle"));
        Assert.True(Shown("GameCanvas/GameOverPanel"));
    }

    [Fact]
    public void J10_Score()
    {
        StartLevel();
        PlaceArcher();
        Do("wait 5");
        // Five seconds are enough for one kill, worth 10 score and 1 on the XP slider.
        Assert.Equal("10", Get<Text>(Hud + "Score").text);
        Assert.Equal(1, Get<Slider>(Hud + "Xp").value);
    }

    [Fact]
    public void J11_Victory()
    {
        WinLevel1();
        // A first win of level 1 gives three stars and a score of 55, and adds 20 coins to the 100
        // a new save starts with.
        Assert.Equal("stars_3", Sprite("GameCanvas/VictoryPanel/StarsImg"));
        Assert.Equal("55", Get<Text>("GameCanvas/VictoryPanel/ScoreTxt").text);
        Assert.Equal(120, PlayerPrefs.GetInt("coins"));
        Ok("click GameCanvas/VictoryPanel/Ok");
        Assert.True(Shown("MainMenuCanvas/LevelSelectPanel"));
        Assert.Equal("flag_available", Sprite(Map + "Levels/2"));
        StartLevel();
        Ok("click " + Hud + "Spells/Freeze");
        // The casts of a long try, which is then left.
        SpellSelect.useCount = 300;
        Ok("click " + Hud + "Pause", "click GameCanvas/PausePanel/Back");
        // Winning again still gives three stars, so the large count of the left try does not carry
        // over, and no coins are added for the level already won.
        WinLevel1();
        Assert.Equal("stars_3", Sprite("GameCanvas/VictoryPanel/StarsImg"));
        Assert.Equal(120, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void J12_GameOver()
    {
        Ok("click MainMenuCanvas/MenuPanel/Play", "click " + Map + "Prep", "click " + Prep + "Wall", "click " + Prep + "Close");
        StartLevel();
        PlaceArcher();
        // Wall is bought in the preparations, and after the tap near the top middle, 40 s of play
        // end in game over.
        Do("tap 960 1070", "wait 40");
        Assert.True(Shown("GameCanvas/GameOverPanel"));
        Ok("click GameCanvas/GameOverPanel/Retry");
        Assert.True(Shown("GameCanvas/LvlUpPanel"));
        // Retry brings back the level-up panel with hp 150, no enemies and the archer spots open
        // again.
        Assert.Equal(150, UnityEngine.Object.FindObjectOfType<Castle>().hp);
        Assert.Empty(Enemies());
        Assert.True(Get<Button>("Castle/Spot1").interactable);
        SpendPoints();
        PlaceArcher();
        Do("wait 40");
        // The second try also runs to game over, and Back leads to the level map.
        Ok("click GameCanvas/GameOverPanel/Back");
        Assert.True(Shown("MainMenuCanvas/LevelSelectPanel"));
    }

    [Fact]
    public void J13_Pause()
    {
        Ok("click MainMenuCanvas/MenuPanel/Play", "click " + Map + "Prep", "click " + Prep + "Wall", "click " + Prep + "Close");
        StartLevel();
        PlaceArcher();
        Ok("wait 2", "click " + Hud + "Pause");
        float paused = Time.time;
        Ok("wait 1");
        // Pause stops the game clock, so Time.time has not moved after a second of waiting.
        Assert.Equal(paused, Time.time);
        Ok("click GameCanvas/PausePanel/Resume", "wait 1", "click " + Hud + "Pause", "click GameCanvas/PausePanel/Restart");
        // Restart from the pause panel starts the fort at 200 hp, the bought Wall included, and
        // clears the enemies.
        Assert.Equal(200, UnityEngine.Object.FindObjectOfType<Castle>().hp);
        Assert.Empty(Enemies());
        SpendPoints();
        PlaceArcher();
        Ok("click " + Hud + "Pause", "click GameCanvas/PausePanel/Back");
        Assert.True(Shown("MainMenuCanvas/LevelSelectPanel"));
        // Leaving through Back brings the fort level that Wall raised down to 1.
        Assert.Equal(1, Castle.fortLvl);
    }

    [Fact]
    public void J14_Options()
    {
        Ok("click MainMenuCanvas/MenuPanel/Options", "slide " + Opt + "Volume 0.8", "click " + Opt + "Auto", "click " + Opt + "Mute");
        // Muting makes AudioListener.volume 0, and while muted the volume slider refuses changes.
        Assert.Equal(0, AudioListener.volume);
        Assert.StartsWith("refused", Do("slide " + Opt + "Volume 0.3"));
        Start();
        // After a restart the buttons show the saved choices and autoShot is on; unmuting restores
        // the 0.8 volume, checked to three decimal places.
        Assert.Equal(new[] { "mute_on", "btn_on", "btn_off" }, new[] { "Mute", "Auto", "Manual" }.Select(b => Sprite(Opt + b)));
        Assert.True(Options.autoShot);
        Ok("click MainMenuCanvas/MenuPanel/Options", "click " + Opt + "Mute");
        Assert.Equal(0.8f, AudioListener.volume, 3);
        Ok("click " + Opt + "Manual");
        Start();
        // Manual is saved too, and so is the unmuted state.
        Assert.False(Options.autoShot);
        Assert.Equal("mute_off", Sprite(Opt + "Mute"));
    }

    [Fact]
    public void J15_Preparations()
    {
        Ok("click MainMenuCanvas/MenuPanel/Play", "click " + Map + "Prep");
        Assert.Equal("100", Get<Text>(Prep + "Coins/Text").text);
        // A new save holds 100 coins; the five upgrades together cost 75 of them, and a further
        // Wall click is refused.
        foreach (string upgrade in new[] { "Wall", "SpeedAtack", "Exp", "Magic", "Archer1" }) Ok("click " + Prep + upgrade);
        Assert.Equal("25", Get<Text>(Prep + "Coins/Text").text);
        Assert.StartsWith("refused", Do("click " + Prep + "Wall"));
        Assert.Equal(200, UnityEngine.Object.FindObjectOfType<Castle>().hp);
        // The purchases take effect at once: fort hp 200, attack speed 1.2, and experience and
        // spell-cooldown multipliers of 1.5.
        Assert.Equal((1.2f, 1.5f, 1.5f), (GameManager.atackSpeed, GameManager.exp, SpellSelect.multiplierCD));
        Ok("click " + Prep + "Close");
        StartLevel();
        PlaceArcher("Spot1");
        EnemySpawner spawner = UnityEngine.Object.FindObjectOfType<EnemySpawner>();
        // Archer1 allows a second archer, so spawning waits until both spots are filled.
        Assert.False(spawner.spawn);
        PlaceArcher("Spot2");
        Assert.True(spawner.spawn);
        Start();
        // The coins left after buying survive a restart.
        Assert.Equal(25, GameManager.coins);
    }

    [Fact]
    public void J16_ShopPanel()
    {
        Ok("click MainMenuCanvas/MenuPanel/Shop");
        Assert.True(Shown("MainMenuCanvas/ShopPanel"));
        // The shop shows the same 100 coins that a new save starts with.
        Assert.Equal("100", Get<Text>("MainMenuCanvas/ShopPanel/Coins/Text").text);
    }

    [Fact]
    public void J17_Bestiary()
    {
        const string help = "MainMenuCanvas/HelpPanel/";
        Ok("click MainMenuCanvas/MenuPanel/Help", "click " + help + "Left");
        // One step left shows Bat Bomber, and eleven steps right from there land on Warior, whose
        // name, sprite and description are checked.
        Assert.Equal("Bat Bomber", Get<Text>(help + "Name").text);
        for (int i = 0; i < 11; i++) Ok("click " + help + "Right");
        Assert.Equal("Warior", Get<Text>(help + "Name").text);
        Assert.Equal("Warior", Sprite(help + "Monster"));
        Assert.StartsWith("Angry guy", Get<Text>(help + "Desc").text);
    }

    [Fact]
    public void J18_Hints()
    {
        string[] hints = { "HelpOptionsPanel", "ArcherOptionsPanel", "LvlUpOptionsPanel", "DragOptionsPanel" };
        // The same path is played twice on one save, with the hints looked for after picking
        // Manual, after entering the level, after placing an archer and after 10 s of play.
        for (int run = 0; run < 2; run++)
        {
            var seen = new System.Collections.Generic.List<string>();
            Action look = () => seen.AddRange(hints.Where(h => Shown("GameCanvas/" + h)));
            Ok("click MainMenuCanvas/MenuPanel/Options", "click " + Opt + "Manual");
            look();
            // The closes go through Do because a hint that is not shown may refuse its close,
            // which Ok would count as a failure.
            Do("click GameCanvas/DragOptionsPanel/Close", "click " + Opt + "Close", "click MainMenuCanvas/MenuPanel/Play");
            Ok("click " + Map + "Levels/1");
            SpendPoints();
            look();
            Do("click GameCanvas/HelpOptionsPanel/Close", "click Castle/Spot1");
            look();
            Do("click GameCanvas/ArcherOptionsPanel/Close", "wait 10");
            look();
            // Comparing sorted lists means the first run saw each hint exactly once, in any order;
            // after Start the second run sees none, so the hints are saved as seen.
            Assert.Equal(run == 0 ? hints.OrderBy(h => h) : new string[0], seen.OrderBy(h => h));
            Start();
        }
    }

    [Fact]
    public void J19_ArrowSelectPanel()
    {
        const string panel = "GameCanvas/ArrowSelectPanel/";
        StartLevel();
        Ok("click " + Hud + "ArrowBtn", "toggle " + panel + "T0");
        // T3 is refused, and so is Play with a single arrow picked.
        Assert.StartsWith("refused", Do("toggle " + panel + "T3"));
        Assert.StartsWith("refused", Do("click " + panel + "Play"));
        Ok("toggle " + panel + "T1");
        // With T1 as the second pick, T2 is refused, so two arrows are the most.
        Assert.StartsWith("refused", Do("toggle " + panel + "T2"));
        Ok("toggle " + panel + "T1", "toggle " + panel + "T2", "click " + panel + "Fire");
        // Swapping T1 for T2 and pressing Fire makes arrow 2 current and gives the HUD button its
        // sprite.
        Assert.Equal(2, ArrowSelect.currentArrow);
        Assert.Equal("2_fire", Sprite(Hud + "ArrowBtn"));
        // Play is accepted with two arrows and closes the panel; reopened, the panel refuses a new
        // pick, and Exit closes it.
        Ok("click " + panel + "Play");
        Assert.False(Shown("GameCanvas/ArrowSelectPanel"));
        Ok("click " + Hud + "ArrowBtn");
        Assert.StartsWith("refused", Do("toggle " + panel + "T1"));
        Ok("click " + panel + "Exit");
        Assert.False(Shown("GameCanvas/ArrowSelectPanel"));
    }

    [Fact]
    public void J20_Ads()
    {
        // Everything the two tries print is captured, so the ad lines can be counted.
        string shown = Console(() =>
        {
            StartLevel();
            PlaceArcher();
            Do("tap 960 1070", "wait 30", "click GameCanvas/GameOverPanel/Retry");
            SpendPoints();
            PlaceArcher();
            Do("wait 30", "click GameCanvas/GameOverPanel/Retry");
        });
        // Each Ok of the level-up panel loads an ad, and each loaded ad shows once.
        Assert.Equal(2, shown.Split('\n').Count(l => l.StartsWith("log: Interstitial ad loaded")));
        Assert.Equal(2, shown.Split('\n').Count(l => l.StartsWith("ad shown")));
    }

    [Fact]
    public void J21_MainMenu()
    {
        Ok("click MainMenuCanvas/MenuPanel/Options");
        // Opening the options stops the game with time scale 0.
        Assert.Equal(0, Time.timeScale);
        Ok("click " + Opt + "Close", "click MainMenuCanvas/MenuPanel/Help", "click MainMenuCanvas/HelpPanel/Close");
        Assert.False(Shown("MainMenuCanvas/HelpPanel"));
        // MoreGames prints the address it opens, which Console catches.
        Assert.Contains("open url: https://play.google.com/", Console(() => Ok("click MainMenuCanvas/MenuPanel/MoreGames")));
        Ok("click MainMenuCanvas/MenuPanel/Exit");
        // Exit asks the host to quit, which sets player.quit.
        Assert.True(player.quit);
    }

    [Fact]
    public void J22_Sounds()
    {
        AudioSource source = Get<AudioSource>("GameManager");
        Ok("click MainMenuCanvas/MenuPanel/Play");
        // A button click plays btn_ok on the GameManager's AudioSource at pitch 1; after the first
        // shot, 2.1 s into play, the same source holds arrow_shot at pitch 2.75.
        Assert.Equal(("btn_ok", 1f), (source.clip.name, source.pitch));
        StartLevel();
        PlaceArcher();
        Do("wait 2.1");
        Assert.Equal(("arrow_shot", 2.75f), (source.clip.name, source.pitch));
    }
}
