/*
 * Drives one enemy, which walks right at unit speed, stops at the fort to attack it, and takes
 * damage until it dies and reports score and wave progress. Burning and slowing are five-tick
 * coroutines, freezing counts down in Update, and a shock resolves in the next physics step.
 * Outside code sets the public flags destroy, hit and schocked, and Update or FixedUpdate acts on
 * them. Every effect writes rb.velocity, so UnFreeze and the end of a slow check freeze, slow and
 * fort contact before restoring speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private const float FREEZE_TIME = 3.0f;

    //enemy
    private Animator animator;
    private Rigidbody2D rb;
    private Castle target;
    private Sprite[] hpBarBackgrounds;
    private AudioSource aSrc;
    private Material material_before;
    private bool slowedDown;
    private bool isFiredUp;

    public GameObject hpBar;
    public GameObject bloodSplash;
    public Material slow_material;
    public Material fireup_material;
    public Sprite[] shockSprites;

    public int hitDmg;
    public float health = 100;

    public bool destroy;
    public bool hit;
    public bool schocked;

    public bool isFrozen;
    private float periodTimer;
    private float freezeTimer;
    private static Dictionary<string, int> bn;
    private bool canHurt = true;

    void Awake()
    {
        hpBarBackgrounds = Resources.LoadAll<Sprite>("HpBar/");
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        aSrc = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {
        material_before = GetComponent<SpriteRenderer>().material;
        rb.velocity = new Vector2(1, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (destroy) DestroyEnemyGameObject();
        // Hit damages the stored target, so hit must not be raised before a fort collision sets
        // it; nothing in this class clears hit, so it repeats every frame while true.
        if (hit) { Hit(); }

        if (health <= 0)
        {
            // canHurt drops first so damage during the death animation no longer lowers health or
            // the wave bar.
            canHurt = false;
            if (isFrozen) { UnFreeze(); }
            StartDieAnimation();
        }

        if (freezeTimer > 0)
        {
            // FreezeEnemy starts freezeTimer at 0.01 so this branch runs; after about three
            // seconds of frames UnFreeze sets it back to 0.
            freezeTimer += Time.deltaTime;
            if (freezeTimer >= FREEZE_TIME)
                UnFreeze();
        }
    }

    void FixedUpdate()
    {
        // Shock damage is dealt here, one physics step after the shock, which also returns the
        // enemy to full walking speed.
        if (schocked)
        {
            animator.speed = 1;
            rb.velocity = new Vector2(1, 0);
            schocked = false;
            Hurt(Lighting.dmg);
            Debug.Log("unshocked: " + rb.velocity);
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {

        if (col.gameObject.tag.Contains("castle"))
        {
            StartHitAnimation();
            target = col.gameObject.GetComponent<Castle>();
        }
        if (col.gameObject.tag.Contains("proj"))
        {
            Destroy(col.gameObject);
        }
    }

    void OnCollisionStay2D(Collision2D col)
    {

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag.Contains("proj") && health > 0)
        {
            Projectile proj = col.gameObject.GetComponent<Projectile>();
            // Stripping the suffix turns a clone named FireArrow(Clone) into Fire, which picks the
            // effect in HurtOrPerodicalDmg.
            string projName = col.gameObject.name.Replace("Arrow(Clone)", string.Empty);

            HurtOrPerodicalDmg(proj.damage, proj.perodicDamage, projName);
            InitBloodSplash(col.gameObject.transform.position);

            // Unless arrow type 1 is selected or the arrow is an Iron one, the arrow loses its
            // body and collider, so it stays where it hit and cannot trigger again.
            if (ArrowSelect.currentArrow != 1 
                && !projName.Contains("Iron"))
            {
                Destroy(col.gameObject.GetComponent<Rigidbody2D>());
                Destroy(col.gameObject.GetComponent<Collider2D>());
            }
        }
    }

    void HurtOrPerodicalDmg(float damage, float perodic, string projName)
    {
        Hurt(damage);
        // The direct hit lands first; Fire and Ice then add five ticks of periodic damage, while
        // Poison and Dark add nothing more.
        switch (projName)
        {
            case "Fire":
                StartCoroutine(FireUpEnemy(perodic));
                break;
            case "Ice":
                StartCoroutine(SlowEnemy(perodic));
                break;
            case "Poison":
                PoisonEnemy();
                break;
            case "Dark":
                break;
            default:
                break;
        }
    }

    void MakePerodicalDamage(float dmg)
    {
        Hurt(dmg);
    }

    IEnumerator FireUpEnemy(float dmg)
    {
        // A burn started while one is active is dropped, so burns never stack; the material
        // returns after the fifth tick's wait.
        if (!isFiredUp)
        {
            isFiredUp = true;
            GetComponent<SpriteRenderer>().material = fireup_material;

            for (int i = 0; i < 5; i++)
            {
                Hurt(dmg);
                yield return new WaitForSeconds(1);
            }
            GetComponent<SpriteRenderer>().material = material_before;
            isFiredUp = false;
        }
    }

    IEnumerator SlowEnemy(float dmg)
    {
        if (!slowedDown)
        {
            slowedDown = true;
            // A frozen enemy keeps zero speed; UnFreeze later restores the slowed one.
            if (!isFrozen) { rb.velocity = new Vector2(0.5f, 0); }
            GetComponent<SpriteRenderer>().material = slow_material;

            for (int i = 0; i < 5; i++)
            {
                Hurt(dmg);
                yield return new WaitForSeconds(1);
            }
            // Full speed comes back only to a walking enemy: a frozen one waits for UnFreeze, and
            // one at the fort stays there.
            if (!isFrozen && target == null) { rb.velocity = new Vector2(1, 0); }
            GetComponent<SpriteRenderer>().material = material_before;
            slowedDown = false;
        }
    }

    void PoisonEnemy()
    { }

    void DarkArrow()
    {
    }

    void Hit()
    {
        target.HurtFort(hitDmg);
        aSrc.Play();
    }

    public void Hurt(float dmg)
    {
        if (canHurt)
        {
            health -= dmg;
            FindObjectOfType<EnemySpawner>().waveHpSlider.value -= dmg;
        }
    }

    public void FreezeEnemy()
    {
        if (!isFrozen)
        {
            rb.velocity = new Vector2(0, 0);
            animator.speed = 0;
            freezeTimer += 0.01f;
            isFrozen = true;
        }
    }

    void UnFreeze()
    {
        // A slowed enemy walks on at the slowed speed; one at the fort or dying stays where it is.
        float speed = slowedDown ? 0.5f : 1;
        rb.velocity = new Vector2(target != null || health <= 0 ? 0 : speed, 0);
        animator.speed = 1;
        freezeTimer = 0;
        isFrozen = false;
    }

    public void ElectroshockEnemy()
    {
        // Unfreezing first keeps the freeze countdown from restarting movement mid-shock;
        // FixedUpdate deals the damage and restores speed once schocked is set.
        if (isFrozen) { UnFreeze(); }
        animator.SetTrigger("shock");
        rb.velocity = new Vector2(0, 0);
        Debug.Log("shocked: " + rb.velocity);

    }

    void StartHitAnimation()
    {
        rb.velocity = new Vector2(0, 0);
        rb.freezeRotation = true;
        animator.SetBool("hit", true);
    }

    void StartDieAnimation()
    {
        animator.SetTrigger("die");
    }

    void InitBloodSplash(Vector3 pos)
    {
        pos += new Vector3(-2f, 0, 0);
        // The splash appears at the collider's centre with the enemy's scale and is removed after
        // half a second.
        GameObject go = Instantiate(bloodSplash, GetComponent<Collider2D>().bounds.center, Quaternion.identity);
        go.transform.localScale = transform.localScale;
        Destroy(go, 0.5f);
    }

    void DestroyEnemyGameObject()
    {
        // Clearing the flag keeps Update from running this twice; Destroy only takes effect after
        // the current frame, so the name and scene lookups below still work.
        destroy = false;

        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        Destroy(gameObject);

        FindObjectOfType<GameManager>().SetScore(Utils.GetScore(gameObject.name.Replace("(Clone)", string.Empty)));

        EnemySpawner s = FindObjectOfType<EnemySpawner>();
        // Each death lowers the live count, which lets the spawner's Update start the next wave at
        // zero; IsLastEnemy then decides whether this ends the game.
        s.enemiesPerWave--;
        s.xpSlider.value += GameManager.exp;
        if (s.IsLastEnemy())
        {
            FindObjectOfType<GameManager>().ShowVictory(true);
        }
    }
}
