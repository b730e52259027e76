/*
 * Chooses a display language once in Awake, then serves text, fonts and line spacing for it. The
 * choice follows this order. A pending "changeLanguage" save wins: it is copied to "setLanguage"
 * and then cleared. Otherwise the saved "setLanguage" is used. Otherwise the system language is
 * mapped to one of six codes and saved. As a result, SetLanguage only takes effect the next time
 * Awake runs. GetText and GetFont branch on the same six codes and rely on Awake having loaded _LS
 * and set _language.
 */
using UnityEngine;
using TMPro;

public class LocalizeManager : MonoBehaviour
{
    [SerializeField]
    string _language;

    public localizeSheet _LS;
    public TMP_FontAsset _En1font;
    public TMP_FontAsset _En2font;
    public TMP_FontAsset _Ja1font;
    public TMP_FontAsset _Ja2font;
    public TMP_FontAsset _Ch1_1font;
    public TMP_FontAsset _Ch1_2font;
    public TMP_FontAsset _Ch2_1font;
    public TMP_FontAsset _Ch2_2font;
    public TMP_FontAsset _De1font;
    public TMP_FontAsset _De2font;
    public TMP_FontAsset _Fr1font;
    public TMP_FontAsset _Fr2font;
    SaveData _saveData;

    void Awake()
    {
        // The as cast leaves _LS null if the asset at this Resources path is missing or has
        // another type.
        _LS = Resources.Load("Data/localizeSheet") as localizeSheet;

        _saveData = GameObject.Find("GameManager").GetComponent<SaveData>();
        // An empty string is the default, so it stands for no value saved.
        _language = _saveData.loadDataByString("changeLanguage", "");
        if(_language == ""){
            _language = _saveData.loadDataByString("setLanguage", "");
            // With no saved value, a system language outside the six handled falls back to English.
            if (_language == ""){

                if (Application.systemLanguage == SystemLanguage.English) {
                    print("英語");
                    _language = "En";
                } else if (Application.systemLanguage == SystemLanguage.Japanese) {
                    print("日本語");
                    _language = "Ja";
                } else if (Application.systemLanguage == SystemLanguage.Chinese) {
                    print("簡体字");
                    _language = "Ch1";
                } else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
                    print("繁体字");
                    _language = "Ch2";
                } else if (Application.systemLanguage == SystemLanguage.German) {
                    print("ドイツ語");
                    _language = "De";
                } else if (Application.systemLanguage == SystemLanguage.French) {
                    print("フランス語");
                    _language = "Fr";
                } else {
                    _language = "En";
                }
                _saveData.saveData("setLanguage", _language);
            }
        } else {
            // Promotes the pending choice to the stored language and clears it, so it is applied
            // only once.
            _saveData.saveData("setLanguage", _language);
            _saveData.saveData("changeLanguage", "");
        }
        print("Application.systemLanguage " + Application.systemLanguage.ToString());

        print("LocalizeManager " + _language);
        
    }

    /// <summary>
    /// Only saves the request; _language and the text already shown stay unchanged until the next
    /// Awake.
    /// </summary>
    public void SetLanguage(string _str){
        print("SetLanguage " + _str);
        _saveData.saveData("changeLanguage", _str);
    }

/// <summary>
/// Picks the column for the current code from row _ID of the sheet. An unknown code returns "", and
/// an _ID outside param's range throws.
/// </summary>
public string GetText(int _ID){
    string _str = "";
        if(_language == "En") {
            _str = _LS.param[_ID].En;
        } else if(_language == "Ja") {
            _str = _LS.param[_ID].Ja;
        } else if(_language == "Ch1") {
            _str = _LS.param[_ID].Ch1;
        } else if(_language == "Ch2") {
            _str = _LS.param[_ID].Ch2;
        } else if(_language == "De") {
            _str = _LS.param[_ID].De;
        } else if(_language == "Fr") {
            _str = _LS.param[_ID].Fr;
        }
        return _str;
    }


    /// <summary>
    /// Starts from _En1font, so an unknown language or a part other than "body" or "subTitle"
    /// returns the English body font. For example, "Ja" with "subTitle" returns _Ja2font.
    /// </summary>
    public TMP_FontAsset GetFont(string _part) {
        TMP_FontAsset _TMPFontAsset = _En1font;

        if (_language == "En") { 
            if (_part == "body") {
                _TMPFontAsset = _En1font;
            } else if (_part == "subTitle") {
                _TMPFontAsset = _En2font;
            }
        } else if (_language == "Ja") {
            if (_part == "body") {
                _TMPFontAsset = _Ja1font;
            } else if (_part == "subTitle") {
                _TMPFontAsset = _Ja2font;
            }
        } else if (_language == "Ch1") {
            if (_part == "body") {
                _TMPFontAsset = _Ch1_1font;
            } else if (_part == "subTitle") {
                _TMPFontAsset = _Ch1_2font;
            }
        } else if (_language == "Ch2") {
            if (_part == "body") {
                _TMPFontAsset = _Ch2_1font;
            } else if (_part == "subTitle") {
                _TMPFontAsset = _Ch2_2font;
            }
        } else if (_language == "De") {
            if (_part == "body") {
                _TMPFontAsset = _De1font;
            } else if (_part == "subTitle") {
                _TMPFontAsset = _De2font;
            }
        } else if (_language == "Fr") {
            if (_part == "body") {
                _TMPFontAsset = _Fr1font;
            } else if (_part == "subTitle") {
                _TMPFontAsset = _Fr2font;
            }
        }
        return _TMPFontAsset;
    }

    /// <summary>
    /// Returns -88 for "Ja" and -10 for every other code; the empty "En" branch keeps -10.
    /// </summary>
    public int GetLineSpacing(){
        int _lineSpacing = -10;
        if(_language == "En") {
            
        } else if(_language == "Ja") {
            _lineSpacing = -88;
        }
        return _lineSpacing;
    }

    public string GetLanguage(){
        return _language;
    }
        

    // Update is called once per frame
    void Update()
    {
        
    }
}
