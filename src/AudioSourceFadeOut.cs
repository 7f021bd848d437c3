using UnityEngine;

/// <summary>
/// Lowers the AudioSource beside it from a volume to 0 over a time, then stops it.
/// </summary>
public class AudioSourceFadeOut : MonoBehaviour
{
    AudioSource source;
    float fromVolume;
    float fadeTime;
    float passTime;
    bool isFading;

    public void StartFadeOut(float volume, float time)
    {
        source = GetComponent<AudioSource>();
        fromVolume = volume;
        fadeTime = time;
        passTime = 0f;
        isFading = true;
    }

    void Update()
    {
        if (!isFading) return;
        passTime += Time.deltaTime;
        source.volume = Mathf.Lerp(fromVolume, 0f, fadeTime > 0f ? passTime / fadeTime : 1f);
        if (passTime >= fadeTime)
        {
            source.Stop();
            isFading = false;
        }
    }
}
