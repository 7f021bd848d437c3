using UnityEngine;
using UnityEngine.UI;
#if (ENTERTAINMENTAIRPLANE)
public class VirusCountUISetting : MonoBehaviour 
{
    public Image virusCountSlider;
    public Text virusCountText;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetVirusCount(float value)
    {
        value = Mathf.Max(0,value);
        this.virusCountText.text = "剩余怪物数量: "+(int)(value*100)+"%";
        this.virusCountSlider.fillAmount = value;
    }
}
#endif
