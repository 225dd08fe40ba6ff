/*
 * Cycles through a group of objects, showing one at a time, with previous and next buttons that
 * wrap at either end; groups of fewer than two hide both buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreNextImgEntity : MonoBehaviour {
	public Button preBtn;
	public Button nextBtn;

	public GameObject[] recycleGroup;
	int currentIndex;

	// Use this for initialization
	void Start () {
		if (recycleGroup == null || recycleGroup.Length < 2) {
			preBtn.gameObject.SetActive(false);
			nextBtn.gameObject.SetActive(false);
		}else{
			changeStatus(0);
			//添加事件
			preBtn.onClick.AddListener(playPre);
			nextBtn.onClick.AddListener(playNext);
		}
	}

	public void playPre(){
		currentIndex--;
		// Wrap-around: from index 0, previous moves to the last item, e.g. index 3 with 4 items.
		if( currentIndex<0 ){
			currentIndex=recycleGroup.Length-1;
		}
		changeStatus(currentIndex);
	}

	public void playNext(){
		currentIndex++;
		if( currentIndex>recycleGroup.Length-1 ){
			currentIndex=0;
		}
		changeStatus(currentIndex);
	}


	private void changeStatus(int index){
		currentIndex=index;
		for (int i = 0; i < recycleGroup.Length; i++) {
			recycleGroup[i].gameObject.SetActive(i==index);
		}
	}
}
