/*
 * Carries a fireball spell that, on overlapping a collider whose centre lies above its own
 * position, spawns a short-lived Explosion carrying its upgraded damage.
 */
using UnityEngine;


public class Fireball : MonoBehaviour
{
    public GameObject explosion;
    public float damage;
    public static float cd;

    private float dmg;

    void Awake()
    {
        dmg = damage;
        cd = SpellSelect.FIREBALL_CD;
        UpgradeFireball();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D col)
    {
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.GetComponent<Collider2D>().bounds.center.y > transform.position.y)
        {
            GameObject go = Instantiate(explosion, transform.position, Quaternion.identity);

            go.GetComponent<Explosion>().damage = dmg;
            Destroy(go, 0.26f);
            Destroy(gameObject);
        }
    }

    void UpgradeFireball()
    {
        // The upgrade level adds to the damage and cuts the shared cooldown by a third of itself;
        // level 3 adds 3 damage and lowers cd by 1.
        float lvl = FindObjectOfType<LevelUp>().spellsDmg[1];
        dmg += lvl;
        cd -= lvl / 3;
    }
}
