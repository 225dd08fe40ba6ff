/*
 * Puts the settings panel behind a multiplication question. markMath clears the tip and picks two
 * factors from 1 to 9, since the int Random.Range excludes its upper bound, so answers run from 1
 * to 81. The right product opens settingGroup and closes the verification group. An empty answer
 * shows a prompt, and a wrong one shows an error and sets a new question.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class VerificationView : MonoBehaviour
{
    public GameObject VerificationGroup;
    public GameObject settingGroup;

    public Button cancelBtn;
    public Button submitBtn;
    public UIInput answerTxt;

    public Text NumTxt1;
    public Text NumTxt2;
    public Text tipsTxt;

    private int num1;
    private int num2;
    private int answer;

	// Use this for initialization
	void Start ()
    {
        answerTxt.contentType = InputField.ContentType.IntegerNumber;
        
        cancelBtn.onClick.AddListener(cancelBtnOnClick);
        submitBtn.onClick.AddListener(submitBtnOnClick);

        tipsTxt.text = string.Empty;
        // Ending an edit or submitting the field clears the tip, so an old message goes away once
        // the user types again.
        answerTxt.onEndEdit.AddListener(reset);
        answerTxt.m_onSubmit = reset;
	}

    private void reset(string str)
    {
        tipsTxt.text = string.Empty;
    }

    public void markMath()
    {
        tipsTxt.text = string.Empty;
        _markMath();
    }

    private void _markMath()   //出题
    {
        num1 = Random.Range(1, 10);
        num2 = Random.Range(1, 10);
        answer = num1 * num2;
        NumTxt1.text = string.Empty + num1;
        NumTxt2.text = string.Empty + num2;

        // Each new question also empties the answer field.
        answerTxt.text = string.Empty;
    }

    void cancelBtnOnClick()
    {
        VerificationGroup.SetActive(false);
    }

    void submitBtnOnClick()
    {
        // An answer that is no whole number, such as a lone minus sign, counts as wrong.
        int given;
        if (answerTxt.text != string.Empty && int.TryParse(answerTxt.text, out given) && given == answer)
        {
            settingGroup.SetActive(true);
            VerificationGroup.SetActive(false);
            NetConnectEntity.instance.Toast.creatToast("回答正确");
        }
        else if (answerTxt.text == string.Empty)
        {
            tipsTxt.text = "请输入答案";
        }
        else
        {
            tipsTxt.text = "答案错误，请重新答题";
            // A wrong answer replaces the question, so the next attempt is on a different product.
            _markMath();
        }
    }
}
