/*
 * Static account and settings values, each cached in a field and backed by PlayerPrefs. A setter
 * writes both the cache and PlayerPrefs. The three string getters re-read PlayerPrefs whenever the
 * cache is null or empty. The flags store "1" for on and an empty string for off. A missing flag
 * key defaults to "1", so every flag starts on.
 */
using UnityEngine;

public class UserInfo : MonoBehaviour {
    private static string _userId;
    public static string UserID
    {
        get
        {
            // An empty cache is treated like a missing one, so after an empty value is set, every
            // read goes back to PlayerPrefs.
            if (_userId == null || _userId == string.Empty)
            {
                _userId = PlayerPrefs.GetString("UserID");
            }
            return _userId;
        }

        set
        {
            PlayerPrefs.SetString("UserID", value);
            _userId = value;
        }
    }



    private static string _token;
    public static string Token
    {
        get
        {
            if (_token == null || _token == string.Empty)
            {
                _token = PlayerPrefs.GetString("Token",string.Empty);
            }
            return _token;
        }

        set
        {
            PlayerPrefs.SetString("Token", value);
            _token = value;
        }
    }

    private static string _nickname;
    public static  string nickname
    {
        get
        {
            if (_nickname == null || _nickname == string.Empty)
            {
                _nickname = PlayerPrefs.GetString("nickname", string.Empty);
            }
            return  _nickname;
        }

        set
        {
            PlayerPrefs.SetString("nickname", value);
            _nickname = value;
        }
    }

    private static string _isEyeProtectOn;
    public static bool isEyeProtectOn
    {
        get
        {
            // The eye-protect flag re-reads PlayerPrefs when its cache is empty; a stored "" still
            // reads back as off, and only an absent key yields the "1" default.
            if (_isEyeProtectOn == null || _isEyeProtectOn == string.Empty)
            {
                _isEyeProtectOn = PlayerPrefs.GetString("eyeProtect", "1");
            }
            return _isEyeProtectOn == "1";
        }
        set
        {
            _isEyeProtectOn = value? "1":string.Empty;
            PlayerPrefs.SetString("eyeProtect", _isEyeProtectOn);
        }
    }

    private static string _isbgOn;
    public static bool isbgOn
    {
        get
        {
            // Only null triggers a read here, so a cached "" (off) is returned without touching
            // PlayerPrefs.
            if (_isbgOn == null )
            {
                _isbgOn = PlayerPrefs.GetString("isbgOn", "1");
            }
            return _isbgOn == "1";
        }
        set
        {
            _isbgOn = value ? "1" : string.Empty;
            PlayerPrefs.SetString("isbgOn", _isbgOn);
        }
    }

    private static string _isSoundEffectOn;
    public static bool isSoundEffectOn
    {
        get
        {
            if(_isSoundEffectOn == null )
            {
                _isSoundEffectOn = PlayerPrefs.GetString("isSoundEffectOn", "1");
            }
            return _isSoundEffectOn == "1";
        }
        set
        {
            // True is saved as "1" and false as an empty string.
            _isSoundEffectOn = value ? "1" : string.Empty;
            PlayerPrefs.SetString("isSoundEffectOn", _isSoundEffectOn);
        }
    }
}
