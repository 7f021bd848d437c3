/*
 * Serves digit and icon sprites from inspector-filled arrays through the static instance, which
 * Awake sets. Each getter returns the sprite at num, or null when its array is unassigned or num
 * is not below the array length.
 */
using UnityEngine;

public class NumSpriteManager : MonoBehaviour
{
    public static NumSpriteManager instance;

    public Sprite[] hp;
    public Sprite[] countDownNum;
    public Sprite[] probImage;
    public Sprite[] levelNum;
    public Sprite[] relifeNum;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {

    }
    void Update()
    {

    }

    public Sprite GetHpImage(int num)
    {
        // Length < num + 1 means num >= Length; with 10 sprites, 9 returns the last one and 10
        // returns null.
        if (hp == null || hp.Length < num + 1)
        {
            return null;
        }
        return hp[num];
    }

    public Sprite GetCountDownNum(int num)
    {
        if (countDownNum == null || countDownNum.Length < num + 1)
        {
            return null;
        }
        return countDownNum[num];
    }

    public Sprite GetProbImage(int num)
    {
        if (probImage == null || probImage.Length < num + 1)
        {
            return null;
        }
        return probImage[num];
    }

    public Sprite GetLevelNum(int num)
    {
        if (levelNum == null || levelNum.Length < num + 1)
        {
            return null;
        }
        return levelNum[num];
    }

    public Sprite GetRelifeNum(int num)
    {
        if (relifeNum == null || relifeNum.Length < num + 1)
        {
            return null;
        }
        return relifeNum[num];
    }
}
