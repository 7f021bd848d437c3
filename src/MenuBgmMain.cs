/*
 * Holds a menu music AudioSource that survives scene loads and lets other code play or pause it
 * through instance.
 */
using UnityEngine;
public class MenuBgmMain : MonoBehaviour
{
    public static MenuBgmMain instance;
    /// <summary>
    /// 大厅音效
    /// </summary>
    public AudioSource menuBgm;
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        
    }
    /// <summary>
    /// 设置菜单的播放
    /// </summary>
    /// <param name="isPlay"></param>
    /// <param name="isRewind"></param>
    public void SetMenuBgm(bool isPlay, bool isRewind = false)
    {
        if (isPlay)
        {
            // Play requests are ignored while the music is already playing, and so is isRewind.
            if (menuBgm.isPlaying) return;
            if (isRewind)
            {
                menuBgm.Stop();
            }
            menuBgm.Play();
        }
        else
        {
            // A pause request does nothing if the music is not playing.
            if (menuBgm.isPlaying == false) return;
            menuBgm.Pause();
        }
    }
}
