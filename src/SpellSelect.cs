using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The spell bar: one button per spell, in WeaponSelector.spellPrefabs order (Freeze, Fireball,
/// Lighting). A cast spell is made at the aim and its button waits out the spell's cooldown.
/// </summary>
public class SpellSelect : MonoBehaviour {

    /// <summary>
    /// Base cooldowns in seconds; spell levels take a third of a second each off them.
    /// </summary>
    public const float FREEZE_CD = 10f;
    public const float FIREBALL_CD = 8f;
    public const float LIGHTING_CD = 6f;

    /// <summary>
    /// Cooldowns are divided by this; the Magic upgrade raises it.
    /// </summary>
    public static float multiplierCD = 1;

    /// <summary>
    /// Casts in this level: reset when the level loads (StopTimers), read by LevelOver.
    /// </summary>
    public static int useCount;

    public WeaponSelector ws;
    public Button[] spellBtns;

    public void CastSpell(int spell)
    {
        Vector3 pos = FindObjectOfType<Aim>().transform.position;
        // The spell's Awake sets its cooldown from the spell's level.
        Instantiate(ws.spellPrefabs[spell], pos, Quaternion.identity);
        useCount++;
        StartCoroutine(CoolDown(spell, SpellCD(spell) / multiplierCD));
    }

    float SpellCD(int spell)
    {
        switch (spell)
        {
            case 0:
                return Freeze.cd;
            case 1:
                return Fireball.cd;
            default:
                return Lighting.cd;
        }
    }

    IEnumerator CoolDown(int spell, float cd)
    {
        spellBtns[spell].interactable = false;
        yield return new WaitForSeconds(cd);
        spellBtns[spell].interactable = true;
    }

    public void ActiveSelectedSpells()
    {
        for (int i = 0; i < spellBtns.Length; i++)
        {
            spellBtns[i].gameObject.SetActive(ws.selectedSpells[i] > -1);
        }
    }

    /// <summary>
    /// Readies the spell bar for a level that loads: no cooldowns and no casts yet.
    /// </summary>
    public void StopTimers()
    {
        useCount = 0;
        StopAllCoroutines();
        foreach (Button btn in spellBtns)
        {
            btn.interactable = true;
        }
    }
}
