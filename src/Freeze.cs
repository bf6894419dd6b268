/*
 * Carries a freeze spell that lasts about three seconds and freezes enemies it overlaps; its
 * cooldown drops by a third of the upgrade level.
 */
using UnityEngine;

public class Freeze : MonoBehaviour
{
    public static float cd;

    void Awake()
    {
        cd = SpellSelect.FREEZE_CD;
        UpgradeFreeze();
    }

    // Use this for initialization
    void Start()
    {
        transform.localScale = new Vector3(2, 2, 2);
        Destroy(gameObject, 3.01f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag.Contains("enemy"))
        {
            Vector3 pos = transform.position;
            // Moves the effect down to the bottom of the touched enemy's collider.
            transform.position = new Vector3(pos.x, col.gameObject.GetComponent<Collider2D>().bounds.min.y, pos.z);
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag.Contains("enemy"))
        {
            // Called every physics step while overlapping; FreezeEnemy ignores enemies already
            // frozen.
            col.gameObject.GetComponent<Enemy>().FreezeEnemy();
        }
    }

    void UpgradeFreeze()
    {
        float lvl = FindObjectOfType<LevelUp>().spellsDmg[0];
        cd -= lvl / 3;
    }
}
