/*
 * Feedback dialog, opened from the account menu after a successful token check. Submit closes it
 * and shows a success toast; cancel only closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeedbackView : MonoBehaviour {
    public GameObject feedbackGroup;
    public LoginManager loginManager;
    public Button submitBtn;
    public Button cencalBtn;
    public UIInput feedbackText;

    void Start()
    {
        submitBtn.onClick.AddListener(() => {
            feedbackGroup.SetActive(false);
            NetConnectEntity.instance.Toast.creatToast("反馈成功");
        });
        cencalBtn.onClick.AddListener(() => feedbackGroup.SetActive(false));
    }
}
