/*
 * Runs the player's fort. It sets the fort's hit points from the static fort level and changes the
 * fort sprite as damage builds up. It also lets the player place archers on tagged spot buttons.
 * Each click spawns an archer and removes that spot. When the number placed reaches archerCount,
 * the enemy spawner is started and the remaining spots are hidden. Trigger hits lower hit points
 * until the game manager shows game over. LoadFortLvl must run before any damage, since it loads
 * the sprites and the Image that SetFortSpriteLvl writes to.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Castle : MonoBehaviour
{
    public static int fortLvl = 1;
    public static int archerCount = 1;

    //drawer
    private Image image;
    private Sprite[] fortSprites;

    //Spawning archers
    private List<Button> archerSpots;
    private int fortSpriteLvl;
    private int spawnedArchers;
    private bool canSpawnArcher;
    private bool firstSpawn;

    public Slider hpSlider;
    public GameObject archer;
    public Image addArcherImage;
    public GameObject hitPrefab;

    //FortHP
    public float hp;
    private float HP30;
    private float HP70;

    void Awake()
    {
        SetCastleHP();
        // The thresholds come from hp as it stands here; with fortLvl 1, hp is 150, so HP30 is 45
        // and HP70 is 105.
        HP30 = hp * 0.3f;
        HP70 = hp * 0.7f;
    }

    // Use this for initialization
    void Start ()
    {
        SetSpotsListeners();
        canSpawnArcher = true;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Shows the add-archer prompt and starts its child's animation once each time
        // canSpawnArcher is raised (Start and RestartComponent), then lowers the flag so this runs
        // for a single frame.
        if (canSpawnArcher)
        {
            addArcherImage.gameObject.SetActive(canSpawnArcher);
            addArcherImage.gameObject.transform.GetChild(0).GetComponent<Animator>().enabled = canSpawnArcher;
            canSpawnArcher = false;
        }
    }

    public void SetCastleHP()
    {
        hp = 100 + fortLvl * 50;
        hpSlider.maxValue = hp;
        hpSlider.value = hp;
    }

    public void AddCastleHP(float _hp)
    {
        hp += _hp;
        hpSlider.maxValue = hp;
        hpSlider.value = hp;
    }

    public void LoadFortLvl()
    {
        fortSprites = Resources.LoadAll<Sprite>("Fort/" + fortLvl);
        SetCastleHP();
        image = GetComponent<Image>();
        SetFortSpriteLvl();
    }

    public void RestartComponent()
    {
        fortSpriteLvl = 0;
        spawnedArchers = 0;

        SetFortSpriteLvl();
        AddSpotToList();
        canSpawnArcher = true;
        firstSpawn = false;
    }

    public void SetSpotsListeners()
    {
        AddSpotToList();

        for (int i = 0; i < archerSpots.Count; i++)
        {
            Button spotButton = archerSpots[i];
            // The handler finds the button again with IndexOf rather than using i, because
            // SpawnArcher removes spots from the list and shifts later indices; a spot already
            // removed yields -1 and spawns nothing.
            archerSpots[i].onClick.AddListener(() =>
                                                {
                                                    int spot = archerSpots.IndexOf(spotButton);
                                                    if (spot >= 0) SpawnArcher(spot);
                                                    FindObjectOfType<GameManager>().ShowHideArcherOptionsPanel(true);
                                                }
                                            );
        }
    }

    private void AddSpotToList()
    {
        archerSpots = new List<Button>();
        GameObject[] go = GameObject.FindGameObjectsWithTag("archerSpot");
        for (int i = 0; i < go.Length; i++)
        {
            archerSpots.Add(go[i].GetComponent<Button>());
            archerSpots[i].gameObject.SetActive(true);
        }
    }

    public void SpawnArcher(int spot)
    {
        archerSpots[spot].GetComponent<Button>().interactable = false;
        archerSpots[spot].GetComponent<Button>().image.enabled = false;

        Vector3 pos = archerSpots[spot].transform.position;
        // The archer is placed 0.7 units left of and 0.5 units above the spot, then parented to
        // the fort while keeping that world position.
        pos += new Vector3(-0.7f, 0.5f, 0);
        GameObject go = Instantiate(archer, pos, Quaternion.identity);
        go.transform.SetParent(transform, true);

        // Removal shifts the index of every later spot, which is why the click handlers search by
        // reference.
        archerSpots.Remove(archerSpots[spot]);

        spawnedArchers++;
        Debug.Log("sp: " + spawnedArchers + " | arch c: " + archerCount);
        // The firstSpawn guard means only the placement that first brings the count to archerCount
        // starts enemy spawning; RestartComponent clears it for the next round.
        if(firstSpawn == false && spawnedArchers == archerCount)
        {
            FindObjectOfType<EnemySpawner>().spawn = true;
            firstSpawn = true;
            ActiveSpots(false);
        }
    }

    public void ActiveSpots(bool active)
    {
        addArcherImage.gameObject.SetActive(active);
        for (int i = 0; i < archerSpots.Count; i++)
        {
            archerSpots[i].GetComponent<Button>().interactable = active;
            archerSpots[i].GetComponent<Button>().image.enabled = active;
            archerSpots[i].GetComponent<Animator>().SetBool("start", active);
        }
    }

    //fortCastle
    public void HurtFort(int dmg)
    {
        GameObject go = Instantiate(hitPrefab, GetComponent<Collider2D>().transform.position, Quaternion.identity);
        Destroy(go, 0.3f);

        hp -= dmg;
        hpSlider.value = hp;
        SetFortSpriteLvl();

        if (hp <= 0) FindObjectOfType<GameManager>().ShowGameOver(true);
    }

    public void SetFortSpriteLvl()
    {
        // With hp 150: hp 100 gives sprite 1, hp 45 gives 2, hp 0 or less gives 3, and hp 105 or
        // above gives 0, since the upper bound is exclusive; fortSprites therefore needs at least
        // four entries.
        if(hp > HP30 && hp < HP70) fortSpriteLvl = 1;
        else if(hp > 0 && hp <= HP30) fortSpriteLvl = 2;
        else if(hp <= 0) fortSpriteLvl = 3;
        else fortSpriteLvl = 0;

        image.sprite = fortSprites[fortSpriteLvl];
    }

    //castle if enemy hit
    void OnTriggerEnter2D(Collider2D col)
    {
        // Damage is truncated to int. A name containing Expl is read as an Explosion, and any
        // other object-tagged collider as a Projectile; the object is destroyed once its damage
        // lands.
        if (col.gameObject.tag.Contains("object"))
        {
            if (col.gameObject.name.Contains("Expl"))
                HurtFort((int)col.gameObject.GetComponent<Explosion>().damage);
            else
                HurtFort((int)col.gameObject.GetComponent<Projectile>().damage);
            Destroy(col.gameObject);
        }
    }
}
