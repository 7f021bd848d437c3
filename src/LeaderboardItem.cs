/*
 * Fills one leaderboard row: a medal image for the top three ranks or a number otherwise, a
 * portrait scaled to fit its frame, a name and a score string.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardItem : MonoBehaviour
{
    public Image rankingImgUI;
    public List<Sprite> rankingImgList; //1~3
    public Text rankingTextUI;  //4~
    public Image playerImgUI;
    public Text playerNameTextUI;
    public Text scoreTextUI;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetLeaderboardItem(int ranking, Texture2D img, string name, string score)
    {
        if (ranking <= 3)
        {
            rankingImgUI.gameObject.SetActive(true);
            rankingTextUI.gameObject.SetActive(false);

            // Ranks 1, 2 and 3 map to sprites 0, 1 and 2, so the list needs three entries and the
            // rank must be at least 1.
            rankingImgUI.sprite = rankingImgList[ranking - 1];
        }
        else
        {
            rankingImgUI.gameObject.SetActive(false);
            rankingTextUI.gameObject.SetActive(true);

            rankingTextUI.text = ranking.ToString();
        }


        Vector2 mSize1 = playerImgUI.transform.parent.GetComponent<RectTransform>().sizeDelta;
        float xScale = mSize1.x / img.width;
        float yScale = mSize1.y / img.height;
        // The smaller ratio fits the whole texture inside the parent's size with its aspect kept.
        // A 100×100 frame and a 200×400 texture give 0.5 and 0.25, so the scale is 0.25.
        float resultScale = xScale > yScale ? yScale : xScale;
        playerImgUI.transform.localScale = new Vector3(resultScale, resultScale, 1);

        // A new sprite covers the whole texture, with its pivot at the bottom-left corner.
        playerImgUI.sprite = Sprite.Create(img, new Rect(0, 0, img.width, img.height), Vector2.zero);
        playerNameTextUI.text = name;
        scoreTextUI.text = score;
    }

}
