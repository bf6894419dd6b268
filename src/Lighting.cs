using UnityEngine;

public class Lighting : MonoBehaviour {

    public static float dmg;
    public static float cd;
    
    //bool for destroy caused from spell prefabs
    public bool destroy;
    bool isTouching;

	// Use this for initialization
	void Awake () {

        // Statics are reset each time a spell is made, so upgrades never stack across casts.
        dmg = 10;
        cd = SpellSelect.LIGHTING_CD;

        UpgradeLighting();
    }

    void Start () {

    }
	
	// Update is called once per frame
	void Update () {

        if (destroy)
        {
            Destroy();
        }
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag.Contains("enemy"))
        {
            col.gameObject.GetComponent<Enemy>().ElectroshockEnemy();
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {

    }
    //upgrade lighting
    void UpgradeLighting()
    {
        // Each spell level adds 1 damage and takes a third of a second off cooldown. Example:
        // level 3 gives 13 damage and 1 less cooldown.
        float lvl = FindObjectOfType<LevelUp>().spellsDmg[2];
        dmg = dmg+ (lvl);
        cd = cd - (lvl/3);
    }

    void Destroy()
    {
        Destroy(gameObject);
    }
}
