/*
 * Blows up an enemy on contact with anything whose tag contains "castle", spawning an explosion
 * that carries the enemy's hit damage and flagging the Enemy for removal.
 */
using UnityEngine;

public class Bomber : MonoBehaviour
{
    public GameObject explosion;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {


    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag.Contains("castle"))
        {
            Detonate();
        }
    }

    void Detonate()
    {
        GameObject exp = Instantiate(explosion, transform.position, Quaternion.identity);
        exp.GetComponent<Explosion>().damage = GetComponent<Enemy>().hitDmg;
        Destroy(exp, 0.26f);
        GetComponent<Enemy>().destroy = true;
    }
}
