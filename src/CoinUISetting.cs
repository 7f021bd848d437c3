/*
 * Shows a score formatted by GameHelp.GetScoreString and, when isPunch is true, punch-scales the
 * coin parent over 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinUISetting : MonoBehaviour {
    public GameObject coinParent;
    public Text coinText;
    void Start()
    {
    }
    void Update()
    {
    }
    public void SetCoinText(int tempCoin  , bool isPunch = false)
    {
        this.coinText.text = GameHelp.GetScoreString(tempCoin);
        if(isPunch)
            iTween.PunchScale(this.coinParent.gameObject, new Vector3(1, 1, 1), 0.5f);
    }
}
