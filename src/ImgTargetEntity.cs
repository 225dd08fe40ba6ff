/*
 * Holds references to an image target's quad renderer and its cube objects.
 */
using UnityEngine;

public class ImgTargetEntity : MonoBehaviour {
	public Renderer quad;
	public GameObject[] cubeGroup;
}
