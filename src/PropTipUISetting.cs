using UnityEngine;
using UnityEngine.UI;
#if (ENTERTAINMENTAIRPLANE)
public class PropTipUISetting :MonoBehaviour
{
    public Image fill;
    public Image type;
    public Text name;
    float lastTime;
    float currTime;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        currTime -= Time.deltaTime;
        this.fill.fillAmount = currTime / lastTime;
        if (currTime <= 0)
        {
            Destroy(gameObject);
        }
    }

    public void SetProbTip(Sprite typeImage, string nameText,float totalime)
    {
        type.sprite = typeImage;
        name.text = nameText;
        lastTime = totalime;
        currTime = lastTime;
    }
}
#endif
