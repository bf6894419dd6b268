/*
 * Shows a browsable monster guide, one sprite at a time, with its name and a description looked up
 * by that sprite's name. Awake draws the first entry, and ArrowRight and ArrowLeft step the index
 * and redraw it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Help : MonoBehaviour {

    /// <summary>
    /// Keys must match the sprite asset names exactly, since lookups use the sprite's name.
    /// </summary>
    Dictionary<string, string> monstersTxt = new Dictionary<string, string>()
    {
        {"Bat Bomber","Fast flying monster who has only one goal - to detonate a bomb on your castle." },
        {"Bat Warior","The same monster like Shieldman.. But well he is flying.. fast." },
        {"Bomber","Kill him as soon as possible. He will detonate himself on your castle !" },
        {"Boss","Fast flying monster who has only one goal - to detonate a bomb on your castle." },
        {"Giant","Fast flying monster who has only one goal - to detonate a bomb on your castle." },
        {"Shaman","Fast flying monster who has only one goal - to detonate a bomb on your castle." },
        {"Shieldman", "Small warrior who carries the heavy shield and a sword which smash the gate of the castle." },
        {"Spearman","His great spear pierces like cheese everything in his way." },
        {"Stone Giant","Fast flying monster who has only one goal - to detonate a bomb on your castle." },
        {"Twins","Fast flying monster who has only one goal - to detonate a bomb on your castle." },
        {"Warior","Angry guy with very very big sword, be careful !" }
    };

    public Sprite[] monsters;

    /// <summary>
    /// Index into monsters, kept between 0 and monsters.Length - 1 by the arrow methods.
    /// </summary>
    private int currentMonster;

    public Button arrowR;
    public Button arrowL;
    public Image monster;
    public Text name;
    public Text desc;
    // Use this for initialization
    void Awake()
    {
        // Runs in Awake with index 0, so monsters needs at least one sprite assigned before the
        // object wakes.
        SetMonsterDescription();
    }

    void Start()
    {
      
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void SetMonsterDescription()
    {
        string monstersDsc = string.Empty;
        // On a miss TryGetValue sets monstersDsc to null, so the initial string.Empty does not
        // survive and a sprite without a key gets no description.
        monstersTxt.TryGetValue(monsters[currentMonster].name, out monstersDsc);
        monster.sprite = monsters[currentMonster];
        name.text = monsters[currentMonster].name;
        desc.text = monstersDsc;
    }

    public void ArrowRight()
    {
        // At the last sprite the call does nothing rather than wrapping; with 11 sprites the index
        // stops at 10.
        if(currentMonster < monsters.Length-1)
        {
            currentMonster++;
            SetMonsterDescription();
        }
    }

    public void ArrowLeft()
    {
        if(currentMonster > 0)
        {
            currentMonster--;
            SetMonsterDescription();
        }
    }
}
