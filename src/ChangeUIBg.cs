using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangeUIBg : MonoBehaviour
{
    private Image bgImage;

    public List<Sprite> bgList;

    // Use this for initialization
    void Start()
    {
        bgImage = GetComponent<Image>();
        // bgList must be ordered like the ScreenResolution values and have an entry for each of
        // them.
        bgImage.sprite = bgList[(int)GameHelp.GetInstance().currScreenResolution];
    }

    // Update is called once per frame
    void Update()
    {

    }


}
