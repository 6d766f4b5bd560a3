/*
 * Plays sound effects through a single persistent instance: the first copy survives scene loads
 * and later copies destroy themselves, while the static isSoundSFX flag silences every play
 * method.
 */
using UnityEngine;

public class SoundEngine : MonoBehaviour {
    public static bool isSoundSFX = true;
    public AudioSource m_audioSource;

    public AudioSource[] m_audioSourceArray;

    public AudioClip m_click;

    public AudioClip m_lose;

    public AudioClip m_Stick;

    public AudioClip m_Destroy;

    public AudioClip m_Win;

    public AudioClip m_GameStart;

    public AudioClip m_Shoot;

    public AudioClip m_Explotion;

    public AudioClip m_bird;

    public AudioClip m_Swapt;

    private float m_timePlaysound1;

    public static SoundEngine instance;

    void Start () {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(instance);
        }else
        {
            Destroy(gameObject);
        }
	}

    public void PlayOneShot(AudioClip e)
    {
        if (e == null)
            return;
        // Skips the clip if the main source is still playing, so rapid clicks do not stack.
        if (isSoundSFX && !m_audioSource.isPlaying)
        {
            m_audioSource.PlayOneShot(e);
        }
    }

    public void PlayOneShot(AudioSource src, AudioClip e)
    {
        if (e == null)
            return;
        if (isSoundSFX && !src.isPlaying)
        {
            src.PlayOneShot(e);
        }
    }

    public void PlayOneShotRandomAudioSource(AudioClip e)
    {
        if (e == null)
            return;
        if (isSoundSFX)
        {
            int i = 0;

            // Finds the first idle source among at most the first six entries, so the array must
            // hold at least six.
            for (; m_audioSourceArray[i].isPlaying  && i < 5; ++i)
            {
                
            }

            // If every checked source is busy, the clip is dropped.
            if (!m_audioSourceArray[i].isPlaying)
            {
                m_audioSourceArray[i].PlayOneShot(e);
            }
        }
    }

    public static void stop()
    {
   

        // Stops only the main source; the array sources keep playing.
        instance.m_audioSource.Stop();


    }

    void Update () {
	
	}
}
