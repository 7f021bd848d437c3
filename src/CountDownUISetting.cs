using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CountDownUISetting : MonoBehaviour {
    public Image countDownImage;
    void Start()
    {
    }
    void Update()
    {
    }
    public void SetCountDownTime(int totalNum , float durtionTime)
    {
        StartCoroutine(SetTime(totalNum , durtionTime));
    }
    private IEnumerator SetTime(int totalNum , float durtionTime)
    {
        // Each tick lasts durationTime / totalNum seconds. The loop runs totalNum times, down to
        // the tick of 1, which shows sprite index 0.
        float waitTime = durtionTime / totalNum;
        for (int i = totalNum; i >= 1; i--)
        {
            AudioManage.instance.PlayOnceAudio(KillVirusMusic.Second, 0, 1, 1);
            countDownImage.sprite = NumSpriteManager.instance.GetCountDownNum(i - 1);
            // Each number scales down from 5x over half of its tick.
            iTween.ScaleFrom(this.gameObject, iTween.Hash(
                "scale", new Vector3(5 , 5 , 5),
                "time", waitTime / 2f));
            yield return new WaitForSeconds(waitTime);
        }
    }
}
