using UnityEngine;
using UnityEngine.UI;
#if (ENTERTAINMENTAIRPLANE)
public class HpUISetting : MonoBehaviour 
{
    //血量UI
    public GameObject hpParent;
    public Image[] hpList;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetHp(int hp,bool isPunch=false)
    {
        for (int i = 0; i < hpList.Length; i++)
        {
            if (i < hp)
            {
                hpList[i].sprite=NumSpriteManager.instance.GetHpImage(0);
            }
            else
            {
                hpList[i].sprite = NumSpriteManager.instance.GetHpImage(1);
            }
        }
        if (isPunch)
        {
            iTween.PunchScale(hpParent.gameObject, new Vector3(1f, 1f, 1f), 0.5f);
        }
    }
}
#endif
