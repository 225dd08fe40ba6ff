/*
 * Help panel whose only behavior is a cancel button that hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpView : MonoBehaviour {
    public GameObject helpGroup;
    public Button cancelBtn;

    void Start()
    {
        cancelBtn.onClick.AddListener(() => helpGroup.SetActive(false));
    }
}
