/*
 * Exit confirmation, opened from the account menu: cancel hides the dialog, exit calls
 * Application.Quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitView : MonoBehaviour {
    public GameObject exitGroup;
    public Button cancelBtn;
    public Button exitBtn;

    void Start()
    {
        cancelBtn.onClick.AddListener(() => exitGroup.SetActive(false));
        exitBtn.onClick.AddListener(() => Application.Quit());
    }
}
