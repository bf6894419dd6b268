using UnityEngine;

/// <summary>
/// Carries damage set by Fireball; hurts enemies it touches and the fort reads it too.
/// </summary>
public class Explosion : MonoBehaviour
{
    public float damage;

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
        if (col.gameObject.tag.Contains("enemy"))
        {
            col.gameObject.GetComponent<Enemy>().Hurt(damage);
        }
    }
}
