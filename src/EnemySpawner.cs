/*
 * Spawns enemies wave by wave. Each wave is a list of counts, one per enemy type, and a value
 * above 10 means that many minus 10 bosses of the same index. Update starts the next wave when
 * spawning is on, the current wave's live count is zero and waves remain. Enemy lowers
 * enemiesPerWave on each death, and IsLastEnemy reports victory after the last wave is cleared.
 * SetWavesToSpawn must run before spawn is raised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemySpawner : MonoBehaviour
{
    private Collider2D col2d;
    private float waveHealth;
    private float timeBetweenWaves = 3;
    private float timeBetweenSpawn = 2;

    private int enemyCounter;
    private int waveCounter;

    public Slider waveHpSlider;
    public Slider xpSlider;
    public Text waveText;

    public List<Enemy> enemies;
    public List<Enemy> bosses;
    public List<Wave> waves { get; set; }
    public int enemiesPerWave { get; set; }

    public bool spawn;

    void Awake()
    {
        col2d = GetComponent<Collider2D>();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (spawn && enemiesPerWave == 0 && waveCounter < waves.Count)
        {
            StartCoroutine(SpawnWave());
        }
    }

    public bool IsLastEnemy()
    {
        if (waveCounter == waves.Count 
            && enemiesPerWave == 0) 
            return true;
        return false;
    }

    public void SetWavesToSpawn(List<Wave> list)
    {
        waves = new List<Wave>();
        waves.AddRange(list);
    }

    void SetWaveHealth(List<int> wave)
    {
        waveHealth = 0;
        enemiesPerWave = 0;

        //enemies
        for (int i = 0; i < wave.Count; i++)
        {
            // For the wave {3, 0, 12} this counts 3 of enemies[0] and 2 of bosses[2]. That makes
            // enemiesPerWave 5, and the wave bar's maximum three times enemies[0]'s health plus
            // twice bosses[2]'s.
            if (wave[i] > 10)
            {
                waveHealth += bosses[i].GetComponent<Enemy>().health * (wave[i] - 10);
                enemiesPerWave += wave[i] - 10;
            }
            else
            {
                waveHealth += enemies[i].GetComponent<Enemy>().health * wave[i];
                enemiesPerWave += wave[i];
            }
        }

        waveHpSlider.maxValue = waveHealth;
        waveHpSlider.value = waveHealth;

        xpSlider.maxValue = enemiesPerWave;
        xpSlider.value = 0;
    }

    IEnumerator SpawnWaves()
    {
        StartCoroutine(SpawnWave());
        yield return new WaitForSeconds(timeBetweenSpawn);
    }

    IEnumerator SpawnWave()
    {
        List<int> wave = waves[waveCounter].wave;

        // Setting enemiesPerWave before the first yield stops Update from starting the same wave
        // again next frame; a wave of all zeros leaves it at 0, so Update moves straight to the
        // following wave.
        SetWaveHealth(wave);

        // Incremented before WaveText runs, so the banner shows a 1-based wave number.
        waveCounter++;

        StartCoroutine(WaveText());

        yield return new WaitForSeconds(1);

        float randY = 0;

        for (int i = 0; i < wave.Count; ++i)
        {
            int enemyCount = 0;

            List<Enemy> enemyTypes;
            if (wave[i] > 10)
            {
                enemyCount = wave[i] - 10;
                enemyTypes = bosses;
            }
            else
            {
                enemyCount = wave[i];
                enemyTypes = enemies;
            }

            for (int j = 0; j < enemyCount; ++j)
            {
                if (wave[i] == 0)
                {
                    break;
                }

                // Each enemy appears at the spawner's horizontal centre, at a random height in its
                // upper half.
                randY = Random.Range(col2d.bounds.center.y, col2d.bounds.max.y);
                Vector3 pos = new Vector3(col2d.bounds.center.x, randY, 1);
                Instantiate(enemyTypes[i].gameObject, pos, Quaternion.identity);

                float randTime = Random.Range(-0.5f, 0.5f);
                // Enemies arrive 1.5 to 2.5 seconds apart, and each type with a non-zero count is
                // followed by a 3 second pause.
                yield return new WaitForSeconds(timeBetweenSpawn + randTime);
            }

            if (wave[i] == 0)
                yield return new WaitForSeconds(0);
            else
                yield return new WaitForSeconds(timeBetweenWaves);
        }
    }

    int RandIndex(int range)
    {
        return Random.Range(0, range);
    }

    public void StopSpawning()
    {
        StopAllCoroutines();
        waveCounter = 0;
        enemiesPerWave = 0;
        spawn = false;
        waveText.transform.parent.gameObject.SetActive(false);
        GameManager.Pause();
    }

    IEnumerator WaveText()
    {
        waveText.transform.parent.gameObject.SetActive(true);
        waveText.text = "Incoming !!!" + " \n\n WAVE Nr: " + waveCounter;
        yield return new WaitForSeconds(2);
        waveText.transform.parent.gameObject.SetActive(false);
    }
}
