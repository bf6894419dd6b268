/*
 * Picks an enemy from its trigger area and fires arrow prefabs at it, with buttons for choosing
 * the arrow type and for auto or manual aiming. Start builds the arrow buttons from
 * WeaponSelector's selected arrows. While the public shoot flag is set and a target exists, Update
 * fires one arrow every frame; this class only ever clears that flag. Manual aim uses the Aim
 * object's position, and auto aim uses the target's collider center.
 */
using UnityEngine;
using UnityEngine.UI;

public class Archer : MonoBehaviour
{
    GameObject arrowSpawn;
    public GameObject arrow;
    AudioManager am;
    Animator animator;
    GameObject aim;
    public GameObject autoShotBtn;
    public GameObject manualShotBtn;
    public ArrowSelect arrowSelector;
    public WeaponSelector ws;
    public Button[] arrowBtns;
    Vector3 targetPos;
    Enemy target;
    public bool shoot;
    bool isAutoShot;
    int currentArrow;

    // Use this for initialization
    void Awake()
    {
        arrowSpawn = transform.GetChild(0).gameObject;
        animator = GetComponent<Animator>();
        aim = FindObjectOfType<Aim>().gameObject;
        targetPos = aim.transform.position;
        arrowSelector = FindObjectOfType<ArrowSelect>();
        ws = FindObjectOfType<WeaponSelector>();
        am = FindObjectOfType<AudioManager>();
        isAutoShot = Options.autoShot;
    }

    void Start()
    {
        InitArrowBtns();
        HideArrows();
        HideShotModeBtns();
        SetDefaultArrow();
        animator.SetFloat("atackSpeed", GameManager.atackSpeed);
    }

    // Update is called once per frame
    void Update()
    {
        // A target's health can reach zero before its object is gone, so firing stops here instead
        // of waiting for the null check.
        if (HasTarget()&& target.health <= 0)
        {
            StopShootingAnim();
            shoot = false;
        }
        if (HasTarget() && shoot)
        {
            Shoot();
        }
    }

    void FixedUpdate()
    {

    }

    void Shoot()
    {
        if (!isAutoShot)
        {
            targetPos = aim.transform.position;
        }
        else
        {
            targetPos = target.GetComponent<Collider2D>().bounds.center;
        }
        Vector3 relativePos = (targetPos - arrowSpawn.transform.position).normalized;
        Quaternion rotation = Quaternion.Euler(0, 0, 180);
        GameObject tmpArrow = Instantiate(ws.arrowPrefabs[currentArrow], arrowSpawn.transform.position, rotation);
        // The normalized direction is scaled unequally on each axis: a direction of (0.6, 0.8)
        // gives a velocity of (90, 80).
        tmpArrow.GetComponent<Rigidbody2D>().velocity = new Vector2(relativePos.x * 150, relativePos.y * 100);
        LevelUp lu = FindObjectOfType<LevelUp>();
        // Damage comes from the first entry of this arrow type's row in LevelUp's table.
        tmpArrow.GetComponent<Projectile>().UpgradeArrow(lu.arrowsDmg[currentArrow][0], 0);
        am.PlayArrowThrow();
        Destroy(tmpArrow, 1f);
    }

    public void InitArrowBtns()
    {
        // Packs the non-negative entries of selectedArrows into the first buttons in order: {-1,
        // 3, 0} fills button 0 with sprite 3 and button 1 with sprite 0.
        int j = 0;
        for (int i = 0; i < ws.selectedArrows.Length; i++)
        {
            if (ws.selectedArrows[i] > -1)
            {
                arrowBtns[j].image.sprite = ws.arrowSprites[ws.selectedArrows[i]];
                arrowBtns[j].gameObject.SetActive(true);
                // Copy of i so each listener keeps its own slot; the arrow index is read from
                // selectedArrows at click time.
                int ii = i;
                arrowBtns[j].onClick.RemoveAllListeners();
                arrowBtns[j].onClick.AddListener(() => {
                    currentArrow = ws.selectedArrows[ii];
                    HideArrows();
                    StartShootingAnim();
                });
                j++;
            }

        }
    }

    void SetDefaultArrow()
    {
        for (int i = 0; i < ws.selectedArrows.Length; i++)
        {
            if (ws.selectedArrows[i] > -1)
            {
                currentArrow = ws.selectedArrows[i];
                break;
            }
        }
    }

    void StartShootingAnim()
    {
        animator.SetBool("shoot", true);
    }

    void StopShootingAnim()
    {
        shoot = false;
        animator.SetBool("shoot", false);
    }

    public void SelectShotMode()
    {
        StopShootingAnim();
        ShowShotModeBtns();
    }

    public void SelectArrow()
    {
        StopShootingAnim();
        ShowArrows();
    }

    void ShowShotModeBtns()
    {
        // Opening this menu resets to manual, so ManualShooting needs no flag change of its own.
        isAutoShot = false;
        autoShotBtn.SetActive(true);
        manualShotBtn.SetActive(true);
    }

    void HideShotModeBtns()
    {
        autoShotBtn.SetActive(false);
        manualShotBtn.SetActive(false);
    }

    public void AutoShooting()
    {
        isAutoShot = true;
        StartShootingAnim();
        HideShotModeBtns();
    }

    public void ManualShooting()
    {
        StartShootingAnim();
        HideShotModeBtns();
    }

    public void ShowArrows()
    {
        InitArrowBtns();
    }



    public void HideArrows()
    {
        // Loops over selectedArrows.Length, so arrowBtns needs at least that many entries.
        for (int i = 0; i < ws.selectedArrows.Length; i++)
        {
            arrowBtns[i].gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
    }

    void OnTriggerStay2D(Collider2D col)
    {
        // Only the first enemy found is locked on; later ones are ignored until the current target
        // is gone.
        if (col.gameObject.tag.Contains("enemy") && !HasTarget())
        {
            targetPos = col.gameObject.transform.position;
            target = col.gameObject.GetComponent<Enemy>();
            StartShootingAnim();
        }
    }

    bool HasTarget()
    {
        // Unity's null comparison also treats a destroyed Enemy as null, which frees the archer to
        // pick a new target.
        if (target == null)
        {
            return false;
        }
        return true;
    }
}
