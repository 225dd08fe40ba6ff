using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class TestXmlRead : MonoBehaviour
{
    public Text text;

    public Image img;

	void Start ()
    {
        StartCoroutine(readGameObj());
    }
    IEnumerator readGameObj()
    {
        WWW www;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            www = new WWW(PathConfig.streamPath + "QCAR/Animal_001.dat");
        }
        else
        {
            www = new WWW("file:///" + PathConfig.streamPath + "QCAR/Animal_001.dat");
        }
        yield return www;
    }
    IEnumerator readDat()
    {
        WWW www;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            www = new WWW(PathConfig.streamPath + "QCAR/Animal_001.dat");
        }
        else
        {
            www = new WWW("file:///" + PathConfig.streamPath + "QCAR/Animal_001.dat");
        }
        yield return www;
        // The .dat copy is written before the .xml request starts, because each yield waits for
        // its download to finish.
        File.WriteAllBytes(PathConfig.downloadPath + "Animal_001.dat", www.bytes);

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            www = new WWW(PathConfig.streamPath + "QCAR/Animal_001.xml");
        }
        else
        {
            www = new WWW("file:///" + PathConfig.streamPath + "QCAR/Animal_001.xml");
        }
        yield return www;
        File.WriteAllBytes(PathConfig.downloadPath + "Animal_001.xml", www.bytes);
    }
    IEnumerator readImg()
    {
        WWW www;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            www = new WWW(PathConfig.streamPath + "QCARImg/Animal_001.jpg");
        }
        else
        {
            www = new WWW("file:///" + PathConfig.streamPath + "QCARImg/Animal_001.jpg");
        }
        yield return www;
        if (File.Exists(PathConfig.streamPath + "QCARImg/Animal_001.jpg"))
        {
            text.text = "no file:///";
        }
        else if (File.Exists("file:///" + PathConfig.streamPath + "QCARImg/Animal_001.jpg"))
        {
            text.text = "file:///";
        }
        // An error leaves img untouched.
        if (www.error != null)
        {
        }
        else
        {
            if (www.texture != null)
            {
                Debug.Log("www.texture != null");
            }
            // The sprite covers the whole texture with a centred pivot.
            img.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        }
    }
    IEnumerator read()
    {
        // Unlike the other readers, this one adds no platform-dependent prefix.
        WWW www = new WWW(PathConfig.streamPath + "Version.xml");
        yield return www;
        if (www.error != null)
        {
            text.text = "www.error: " + www.error;
        }
        else
        {
            // The downloaded text is turned back into UTF-8 bytes, and XmlSerializer reads a root
            // list of FileData from them.
            byte[] bArr = Encoding.UTF8.GetBytes(www.text);
            MemoryStream stream = new MemoryStream(bArr);
            XmlReader xr = XmlReader.Create(stream);
            XmlSerializer xs = new XmlSerializer(typeof(List<FileData>));
            List<FileData> obj = (List<FileData>)xs.Deserialize(xr);
            xr.Close();
            Debug.Log("obj.Count: " + obj.Count);
            text.text = "obj.Count: " + obj.Count;
        }
    }
}
