using UnityEngine;

public class AdMain : MonoBehaviour
{
    public static AdMain instance;

    public AndroidJavaClass jc;
    public AndroidJavaObject jo;

    void Awake()
    {
        instance = this;
        // Persists across scene loads, and every fresh scene instance overwrites the static
        // reference.
        DontDestroyOnLoad(gameObject);
        // Gets the current Android activity through Unity's player class, so this only works on
        // Android builds.
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
