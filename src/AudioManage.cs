/*
 * Plays game sound effects and music by KillVirusMusic key through one scene-wide component
 * exposed as the static instance. Awake maps each enum value to an inspector-assigned clip, so
 * every enum value needs a matching Add there or its lookup throws. One-shot sounds spawn a child
 * GameObject with its own AudioSource that is destroyed after the clip length. Looping sounds are
 * created once per key, cached in m_audioSourceList and reused on later plays. A non-zero delay
 * sends either kind through a coroutine that waits and then runs the same steps, and StopLoopAudio
 * works only on cached loops, either stopping them or handing them to AudioSourceFadeOut.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum KillVirusMusic
{
    Bg,
    Bullet,
    BossAppear,
    EatProp,
    BeHit,
    Victory,
    Defeat,
     AirplaneBoom,
    Second,
    Go,
    VictoryBg,
    DefeatBg,
    Tip,
    VirusBoom,
    SuperBubble,
    SuperBoom,
    GuideTip
}

public class AudioManage : MonoBehaviour
{
    public static AudioManage instance;
    /// <summary>
    /// Looping sources keyed by type.ToString(); entries are never removed, so a stopped loop stays
    /// here and is restarted rather than recreated.
    /// </summary>
    private Dictionary<string, AudioSource> m_audioSourceList = new Dictionary<string, AudioSource>();

    public AudioClip audioBg;
    public AudioClip audioBullet;
    public AudioClip audioBossAppear;
    public AudioClip audioEatProp;
    public AudioClip audioBeHit;
    public AudioClip audioVictory;
    public AudioClip audioDefeat;
    public AudioClip audioAirplaneBoom;
    public AudioClip audioSecond;
    public AudioClip audioGo;
    public AudioClip audioVictoryBg;
    public AudioClip audioDefeatBg;
    public AudioClip audioTip;
    public AudioClip audioVirusBoom;
    public AudioClip audioSuperBubble;
    public AudioClip audioSuperBoom;
    public AudioClip audioGuideTip;
    private Dictionary<KillVirusMusic, AudioClip> audioDic;

    /// <summary>
    /// Must run before any play call, since audioDic is built only here; Dictionary.Add throws if a
    /// key is added twice.
    /// </summary>
    void Awake()
    {
        instance = this;

        if (gameObject.GetComponent<AudioListener>() == null)
        {
            gameObject.AddComponent<AudioListener>();
        }

        audioDic = new Dictionary<KillVirusMusic, AudioClip>();
        audioDic.Add(KillVirusMusic.Bg, audioBg);
        audioDic.Add(KillVirusMusic.Bullet, audioBullet);
        audioDic.Add(KillVirusMusic.BossAppear, audioBossAppear);
        audioDic.Add(KillVirusMusic.EatProp, audioEatProp);
        audioDic.Add(KillVirusMusic.BeHit, audioBeHit);
        audioDic.Add(KillVirusMusic.Victory, audioVictory);
        audioDic.Add(KillVirusMusic.Defeat, audioDefeat);
        audioDic.Add(KillVirusMusic.AirplaneBoom, audioAirplaneBoom);
        audioDic.Add(KillVirusMusic.Second, audioSecond);
        audioDic.Add(KillVirusMusic.Go, audioGo);
        audioDic.Add(KillVirusMusic.VictoryBg, audioVictoryBg);
        audioDic.Add(KillVirusMusic.DefeatBg, audioDefeatBg);
        audioDic.Add(KillVirusMusic.Tip, audioTip);
        audioDic.Add(KillVirusMusic.VirusBoom, audioVirusBoom);
        audioDic.Add(KillVirusMusic.SuperBubble, audioSuperBubble);
        audioDic.Add(KillVirusMusic.SuperBoom, audioSuperBoom);
        audioDic.Add(KillVirusMusic.GuideTip, audioGuideTip);
    }

    // Update is called once per frame
    void Update()
    {

    }

    //播放一次
    public void PlayOnceAudio(KillVirusMusic type, float delayTime = 0, float volume = 1f, float pitch = 1.0f)
    {
        // Only an exact 0 plays at once; any other value goes through the coroutine.
        if (delayTime == 0f)
        {
            GameObject go = new GameObject(type.ToString());
            go.transform.SetParent(transform);
            go.transform.localPosition = Vector3.zero;

            AudioSource audioSource = go.AddComponent<AudioSource>();
            if (audioSource != null)
            {
                audioSource.loop = false;
                audioSource.clip = audioDic[type];
                audioSource.volume = volume;
                audioSource.pitch = pitch;
                audioSource.Play();

                // Destroys the temporary object clip.length seconds after starting, so each
                // one-shot removes its own GameObject.
                Destroy(go, audioSource.clip.length);
            }
        }
        else
        {
            StartCoroutine(PlayOnceAudioDelay(type, delayTime, volume, pitch, false));
        }
    }
    /// <summary>
    /// Coroutine body of a delayed one-shot: waits delayTime seconds, then performs the same steps
    /// as the immediate branch of PlayOnceAudio.
    /// </summary>
    IEnumerator PlayOnceAudioDelay(KillVirusMusic type, float delayTime = 0, float volume = 1f, float pitch = 1.0f, bool isAnimalAudio = false)
    {
        yield return new WaitForSeconds(delayTime);


        GameObject go = new GameObject(type.ToString());
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;

        AudioSource audioSource = go.AddComponent<AudioSource>();
        if (audioSource != null)
        {
            audioSource.loop = false;
            audioSource.clip = audioDic[type];
            audioSource.volume = volume;
            audioSource.pitch = pitch;
            audioSource.Play();

            Destroy(go, audioSource.clip.length);
        }
    }


    //播放循环
    public void PlayLoopAudio(KillVirusMusic type, float delayTime = 0f, float volume = 1f, float pitch = 1.0f)
    {
        if (delayTime == 0f)
        {
            // The first play of a loop type creates and caches its source; later calls for that
            // type reuse it.
            if (!m_audioSourceList.ContainsKey(type.ToString()))
            {
                GameObject go = new GameObject(type.ToString());
                go.transform.SetParent(transform);
                go.transform.localPosition = Vector3.zero;

                AudioSource audioSource = go.AddComponent<AudioSource>();
                if (audioSource != null)
                {
                    audioSource.loop = true;
                    audioSource.clip = audioDic[type];
                    audioSource.volume = volume;
                    audioSource.pitch = pitch;
                    audioSource.Play();
                    m_audioSourceList.Add(type.ToString(), audioSource);
                }
            }
            else
            {
                // A reused source keeps its original clip but takes the new volume and pitch, and
                // Play restarts it from the beginning even if it is already playing.
                AudioSource audioSource = m_audioSourceList[type.ToString()];
                if (audioSource != null)
                {
                    audioSource.loop = true;
                    audioSource.volume = volume;
                    audioSource.pitch = pitch;
                    audioSource.Play();
                }
            }
        }
        else
        {
            StartCoroutine(PlayLoopAudioDelay(type, delayTime, volume, pitch));
        }
    }

    /// <summary>
    /// Delayed form of the PlayLoopAudio branch; the cache check happens after the wait, so two
    /// delayed calls for one type still end with a single cached source.
    /// </summary>
    IEnumerator PlayLoopAudioDelay(KillVirusMusic type, float delayTime = 0f, float volume = 1f, float pitch = 1.0f)
    {
        yield return new WaitForSeconds(delayTime);

        if (!m_audioSourceList.ContainsKey(type.ToString()))
        {
            GameObject go = new GameObject(type.ToString());
            go.transform.SetParent(transform);
            go.transform.localPosition = Vector3.zero;

            AudioSource audioSource = go.AddComponent<AudioSource>();
            if (audioSource != null)
            {
                audioSource.loop = true;
                audioSource.clip = audioDic[type];
                audioSource.volume = volume;
                audioSource.pitch = pitch;
                audioSource.Play();
                m_audioSourceList.Add(type.ToString(), audioSource);
            }
        }
        else
        {
            AudioSource audioSource = m_audioSourceList[type.ToString()];
            if (audioSource != null)
            {
                audioSource.loop = true;
                audioSource.volume = volume;
                audioSource.pitch = pitch;
                audioSource.Play();
            }
        }
    }

    /// <summary>
    /// Does nothing for a type that was never started with PlayLoopAudio or PlayLoopAudioDelay.
    /// </summary>
    public void StopLoopAudio(KillVirusMusic type, bool fade)
    {
        if (m_audioSourceList.ContainsKey(type.ToString()))
        {
            if (fade)
            {
                // Volume is read first so the fade starts from the loop's current level.
                float currVolume = m_audioSourceList[type.ToString()].volume;
                AudioSourceFadeOut fadeOut = m_audioSourceList[type.ToString()].GetComponent<AudioSourceFadeOut>();
                if (fadeOut == null)
                {
                    // The fade component is added on the first fade and reused afterwards, one per
                    // loop object.
                    fadeOut = m_audioSourceList[type.ToString()].gameObject.AddComponent<AudioSourceFadeOut>();
                }
                fadeOut.StartFadeOut(currVolume, 1f);
            }
            else
            {
                // Stopping keeps the cached source, so a later PlayLoopAudio plays the same object
                // again.
                m_audioSourceList[type.ToString()].Stop();
            }
        }
    }
}
