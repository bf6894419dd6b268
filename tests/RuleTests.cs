/*
 * Sets the game into chosen states directly, through component fields, statics, saved PlayerPrefs
 * or the spawner's waves, and checks the results at their edges: star thresholds, flag and unlock
 * rules, fort damage stages, boss waves and the last enemy, point spending, ad showing, and buying
 * with too few coins. Each test begins as Play sets it up, and Start restarts the program on the
 * same save, so values written to PlayerPrefs before it are what the game loads.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the jobs rest on: their thresholds, branches and error paths.
/// </summary>
public class RuleTests : Play
{
    static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Replaces the spawner's waves with the given lists, one Wave per array, and turns spawning on
    /// directly, so no archer has to be placed first.
    /// </summary>
    static void Waves(params int[][] waves)
    {
        EnemySpawner spawner = Find<EnemySpawner>();
        spawner.SetWavesToSpawn(waves.Select(w => new Wave { wave = w.ToList() }).ToList());
        spawner.spawn = true;
    }

    [Fact]
    public void StarsWeighFortHpAgainstScoreAndSpellUse()
    {
        StartLevel();
        Castle castle = Find<Castle>();
        // Full hp 150 and a score of 300: 2700 points (hp 108) for three stars, 1350 (hp 54) for two.
        foreach (var (hp, casts, stars) in new[] { (108f, 0, 3), (107f, 0, 2), (54f, 0, 2), (53f, 0, 1), (150f, 41, 2) })
        {
            castle.hp = hp;
            GameManager.score = 300;
            SpellSelect.useCount = casts;
            Find<GameManager>().ShowVictory(true);
            // A short wait lets the panel show its stars; by then useCount reads 0, so it has been
            // cleared.
            Do("wait 0.02");
            Assert.Equal("stars_" + stars, Sprite("GameCanvas/VictoryPanel/StarsImg"));
            Assert.Equal(0, SpellSelect.useCount);
        }
    }

    [Fact]
    public void MapFlagsUnlockingAndCoins()
    {
        // Twenty-four saved levels, -1 for each one not listed; the first six hold 3, 1, 0, 5, 2
        // and 7, shown as three, one and zero stars, available, two stars and boss, while -1 shows
        // as locked.
        int[] saved = Enumerable.Repeat(-1, 24).ToArray();
        new[] { 3, 1, 0, 5, 2, 7 }.CopyTo(saved, 0);
        saved[11] = 7;
        saved[23] = 5;
        PlayerPrefsX.SetBool("firstTime", false);
        PlayerPrefsX.SetIntArray("levels", saved);
        Start();
        Assert.Equal(new[] { "flag_3", "flag_1", "flag_0", "flag_available", "flag_2", "flag_boss", "flag_locked" }, Enumerable.Range(1, 7).Select(i => Sprite(Map + "Levels/" + i)));
        // Level 3 with zero stars, level 6 and level 24 can be entered; level 7 and level 12
        // cannot, although level 12 holds the same 7 as level 6.
        Assert.Equal(new[] { true, true, false, false, true }, new[] { 3, 6, 7, 12, 24 }.Select(i => Get<Button>(Map + "Levels/" + i).interactable));
        LevelSelector map = Find<LevelSelector>();
        // Replays of won levels earn no coins, and a lower star count keeps the better flag, while
        // index 23, saved as available, earns coins; after the restart the win on index 4 has made
        // index 5 available in place of its boss flag.
        foreach (var (level, stars, earns, flag) in new[] { (0, 1, false, "flag_3"), (1, 3, false, "flag_3"), (4, 3, false, "flag_3"), (23, 2, true, "flag_2") })
        {
            map.selectedLvl = level;
            Assert.Equal(earns, map.CanEarnCoins());
            map.UnlockLevel(stars);
        }
        Start();
        Assert.Equal(new[] { "flag_3", "flag_3", "flag_0", "flag_available", "flag_3", "flag_available" }, Enumerable.Range(1, 6).Select(i => Sprite(Map + "Levels/" + i)));
        Assert.Equal("flag_2", Sprite(Map + "Levels/24"));
    }

    [Fact]
    public void FortDamageStagesEndInGameOver()
    {
        StartLevel();
        Castle castle = Find<Castle>();
        // Full hp is 150: 45 damage keeps the first sprite, 46 shows the second, 104 still does,
        // 105 shows the third and 149 still does, and the 150th point shows the last sprite and
        // opens game over.
        foreach (var (hit, stage) in new[] { (45, 0), (1, 1), (58, 1), (1, 2), (44, 2) })
        {
            castle.HurtFort(hit);
            Assert.Equal("fort1_" + stage, Sprite("Castle"));
        }
        Assert.False(Shown("GameCanvas/GameOverPanel"));
        castle.HurtFort(1);
        Assert.Equal("fort1_3", Sprite("Castle"));
        Assert.True(Shown("GameCanvas/GameOverPanel"));
    }

    [Fact]
    public void BomberBlowsUpOnTheFort()
    {
        StartLevel();
        // The last bomber wins the level before its explosion reaches the fort.
        Waves(new[] { 0, 0, 0, 2 });
        Do("wait 22");
        // The fort loses 30 of its 150 hp, the bomber is gone, and the score stands at 50.
        Assert.Equal(120, Find<Castle>().hp);
        Assert.Empty(Enemies());
        Assert.Equal("50", Get<Text>("GameCanvas/HUD/Score").text);
        Assert.True(Shown("GameCanvas/VictoryPanel"));
    }

    [Fact]
    public void BossEntriesAndTheLastEnemy()
    {
        StartLevel();
        Waves(new[] { 12, 0, 0, 0 }, new[] { 1, 0, 0, 0 });
        Do("wait 0.1");
        EnemySpawner spawner = Find<EnemySpawner>();
        // A first wave entry of 12 brings two Giants, for a WaveHp maximum of 400 and two enemies
        // per wave.
        Assert.Equal((400f, 2), (Get<Slider>("GameCanvas/HUD/WaveHp").maxValue, spawner.enemiesPerWave));
        Do("wait 3.6");
        Assert.Equal(new[] { "Giant(Clone)", "Giant(Clone)" }, Enemies().Select(e => e.name));
        foreach (Enemy giant in Enemies()) giant.Hurt(200);
        Do("wait 1", "click GameCanvas/LvlUpOptionsPanel/Close");
        Assert.Contains("WAVE Nr: 2", Get<Text>("GameCanvas/HUD/WaveInfo/WaveText").text);
        // Before the second wave's single enemy appears, IsLastEnemy is false.
        Assert.False(spawner.IsLastEnemy());
        Do("wait 1.5");
        Enemies().Single().Hurt(30);
        // Hurting that enemy by 30 ends the level, but the victory panel shows only after a delay
        // of up to a second.
        Assert.False(Shown("GameCanvas/VictoryPanel"));
        Do("wait 1");
        Assert.True(Shown("GameCanvas/VictoryPanel"));
    }

    [Fact]
    public void PointsInPlayUpgradeAndANewTryStartsAnew()
    {
        StartLevel();
        PlaceArcher();
        Do("wait 10", "click GameCanvas/LvlUpOptionsPanel/Close", "click GameCanvas/HUD/ArrBtn");
        SpendPoints("ArrowOption0");
        Do("wait 3");
        // The point earned in play goes on the first arrow option through ArrBtn; an enemy at 19
        // health, where the first hit in J06 leaves 20, shows the stronger arrow.
        Assert.Contains(19, Enemies().Select(e => e.health));
        Ok("click GameCanvas/HUD/Pause", "click GameCanvas/PausePanel/Restart");
        // Restart gives back the 4 opening points and sets the chosen arrows back to -1.
        Assert.Equal("4", Get<Text>(LvlUp + "Pts").text);
        Assert.Equal(new[] { -1, -1, -1 }, Find<WeaponSelector>().selectedArrows);
    }

    [Fact]
    public void AnAdShowsOnceAndOnlyOnceLoaded()
    {
        GameManager gm = Find<GameManager>();
        string shown = Console(() =>
        {
            gm.ShowInterstitial();
            gm.LoadInterstitial();
            gm.ShowInterstitial();
            gm.ShowInterstitial();
        });
        // A show before any load prints nothing, and after one load two shows print a single ad
        // line.
        Assert.Single(shown.Split('\n'), l => l.StartsWith("ad shown"));
    }

    [Fact]
    public void PreparationsBuyOnlyWhatTheCoinsPayFor()
    {
        PlayerPrefs.SetInt("coins", 10);
        Start();
        const string prep = "MainMenuCanvas/PrepPanel/";
        Ok("click MainMenuCanvas/MenuPanel/Play", "click " + Map + "Prep", "click " + prep + "Wall");
        foreach (string upgrade in new[] { "SpeedAtack", "Exp", "Magic", "Archer1" }) Ok("click " + prep + upgrade);
        // With only 10 coins saved, Wall is bought and raises fortLvl to 2; the other upgrades
        // still answer ok but change nothing.
        Assert.Equal((2, 1f, 1f, 1f, 1), (Castle.fortLvl, GameManager.atackSpeed, GameManager.exp, SpellSelect.multiplierCD, Castle.archerCount));
        Assert.Equal("0", Get<Text>(prep + "Coins/Text").text);
        // The coins end at 0, and Exp stays clickable.
        Assert.True(Get<Button>(prep + "Exp").interactable);
    }
}
