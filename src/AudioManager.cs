/*
 * Plays interface and combat sounds through one AudioSource, so each new clip cuts off whatever
 * was playing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    AudioSource aSrc;
    public AudioClip btnOk;
    public AudioClip btnBack;
    public AudioClip menuSelect;
    public AudioClip coins;
    public AudioClip arrowShot;
    public AudioClip enemyHit;

    void Awake()
    {
        aSrc = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void PlayClip(AudioClip clip)
    {
        aSrc.Stop();
        aSrc.clip = clip;
        // The check is on the clip's name and is case-sensitive: a clip named "arrowShot" plays at
        // 2.75 pitch, and any other clip resets the pitch to 1 so the raised pitch doesn't carry
        // over.
        if (aSrc.clip.name.Contains("arrow"))
        {
            aSrc.pitch = 2.75f;
        }
        else {
            aSrc.pitch = 1f;
        }
        aSrc.Play();
    }

    public void PlayBtnOk()
    {
        PlayClip(btnOk);
    }

    public void PlayBtnBack()
    {
        PlayClip(btnBack);
    }

    public void PlayMenuSelect()
    {
        PlayClip(menuSelect);
    }

    public void PlayArrowThrow()
    {
        PlayClip(arrowShot);
    }

    public void PlayEnemyHit()
    {
        PlayClip(enemyHit);
    }

    public void PlayCoins()
    {
        PlayClip(coins);
    }
}
