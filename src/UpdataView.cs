/*
 * Shows download progress. Start hides the bar, its background and the count text. beginDownload
 * shows them, and updataProcess sets the fill and the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdataView : MonoBehaviour
{
    public Image processBar;
    public Image processBarBG;
    public Button skipBtn;
    public Text processTxt;

	// Use this for initialization
	void Start ()
    {
        processBar.fillAmount = 1f;
        processBar.gameObject.SetActive(false);
        processTxt.gameObject.SetActive(false);
        processBarBG.gameObject.SetActive(false);
	}

    public void updataProcess(float percent, int totalNum, int undownloadNum)
    {
        processBar.fillAmount = percent;
        // Shows completed over total, e.g. a total of 10 with 3 still undownloaded gives "(7 /
        // 10)".
        processTxt.text = "(" + (totalNum - undownloadNum) + " / " + totalNum + ")";
    }

    public void beginDownload()
    {
        processTxt.gameObject.SetActive(true);
        processBarBG.gameObject.SetActive(true);
        processBar.gameObject.SetActive(true);
    }
}
