/*
 * Shows a text popup that hides after 3 seconds; a new message while one is visible hides it and
 * shows the new one after 0.1 seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 弹出的提示信息
/// </summary>
public class ToastEntity : MonoBehaviour {
	public GameObject panel;
	public Image textBg;
	public Text text;

	string msgTemp;
	public void creatToast(string msg){
		if(IsInvoking( "hideTips" )){
			CancelInvoke("hideTips");
		}
		if (panel.activeSelf) {
			panel.SetActive(false);
			msgTemp = msg;
			Invoke("creatToastAgain",0.1f);
		} else {
			panel.SetActive(true);
			string str = msg;
			int styleWidth = 0;
			int line = 1;
			// Counts lines and the widest segment to size the background. Each trailing segment is
			// measured as Length minus its newline index minus 2, so "ab\ncde" gives 2 lines and
			// width 2, and with font size 20 the background is 88 by 50.
			while (str.Contains("\n")) {
				line++;
				if(str.Length-str.LastIndexOf("\n")-2>styleWidth){	
					styleWidth=str.Length-str.LastIndexOf("\n")-2;
				}
				str = str.Remove(str.LastIndexOf("\n"));
			}
			
			if(str.Length>styleWidth){
				styleWidth = str.Length;
			}
			text.text=msg;
			textBg.rectTransform.sizeDelta=new Vector2(text.fontSize*1.1f*(styleWidth+2),text.fontSize*(line+0.5f));
			
			Invoke("hideTips",3);
		}
	}
	void creatToastAgain(){
		creatToast (msgTemp);
	}
	void hideTips(){
		panel.SetActive (false);
	}
	

}
