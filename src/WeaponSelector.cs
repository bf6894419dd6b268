using UnityEngine;

/// <summary>
/// Holds the weapons the level-up panel offers and the ones picked there; -1 marks a weapon not
/// picked.
/// </summary>
public class WeaponSelector : MonoBehaviour {

    public GameObject[] arrowPrefabs;
    public Sprite[] arrowSprites;
    public GameObject[] spellPrefabs;
    public Sprite[] spellSprites;

    public int[] selectedArrows;
    public int[] selectedSpells;
}
