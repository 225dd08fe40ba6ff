/*
 * Pairs a color button's on and off objects with its index and color.
 */
using UnityEngine;

public class ColorBtnEntity {
	public int index;
	public GameObject onObj;
	public GameObject offObj;

	public Color color;
}
