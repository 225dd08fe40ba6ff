/*
 * Unity component whose handlers take finished WWW downloads: one writes the raw bytes to Icon.png
 * under the persistent data path, another turns the downloaded texture into a sprite on a new UI
 * Image object.
 */
using LitJson;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public class LoadAssets : MonoBehaviour {


    // Use this for initialization
    void Start () {
        
    }
    void callBack (WWW www) {
        Debug.Log(Application.persistentDataPath + "/Icon.png");
        // WriteAllBytes replaces any existing Icon.png on each call.
        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/Icon.png", www.bytes);
    }
    void callBackError(WWW www) {
        
    }
    void callBackTexture(WWW www) {
        Texture2D texture = www.texture;
        GameObject go_newone = new GameObject("newone");
        Image img = go_newone.AddComponent<Image>();
        // The rect spans the full texture, and the (0.5, 0.5) pivot centres the sprite.
        img.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
}
