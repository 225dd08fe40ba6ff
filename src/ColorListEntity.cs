/*
 * Builds a radio-style palette: Start pairs each button's On and Off children with the color and
 * clip at the same index, and changeColor shows only the chosen button's On child and passes its
 * color to the fill manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


//包含的每一个color的button
public class ColorListEntity : MonoBehaviour{
	public GameObject[] buttonGroup;
	public Dictionary<int, ColorBtnEntity> colorDictionary;
	public int currentColorIndex;
	public ColorFillManager colorFillManager;

	public Color[] colorGroup;
	public AudioClip[] clipGroup;
	// Use this for initialization
	void Start () {
		colorDictionary=new Dictionary<int, ColorBtnEntity>();
		if(buttonGroup!=null){
			for (int i = 0; i < buttonGroup.Length; i++) {
				ColorBtnEntity cbe = new ColorBtnEntity();
				cbe.onObj = buttonGroup[i].transform.FindChild("On").gameObject;
				cbe.offObj = buttonGroup[i].transform.FindChild("Off").gameObject;
				cbe.index=i;
				// Only the Off child gets a Button, so only unselected colors take clicks; the
				// lambda captures cbe, giving each listener its own index.
				cbe.offObj.AddComponent<Button>().onClick.AddListener(()=>{
					changeColor(cbe.index);
					Global.soundEffectManager.playAndDestroy(clipGroup[cbe.index],false);
				});
				// colorGroup and clipGroup need at least as many entries as buttonGroup.
				cbe.color=colorGroup[i];
				colorDictionary.Add(i,cbe);
			}
		}
		currentColorIndex=0;
		changeColor(currentColorIndex);
	}

	private void changeColor(int index){
		colorDictionary[currentColorIndex].onObj.SetActive(false);
		colorDictionary[currentColorIndex].offObj.SetActive(true);
		colorDictionary[index].onObj.SetActive(true);
		colorDictionary[index].offObj.SetActive(false);
		currentColorIndex=index;
		colorFillManager.currentColor=colorDictionary[index].color;
	}

}
