using UnityEngine;
using TMPro;

public class Localize : MonoBehaviour
{
    public int _ID;
    LocalizeManager _localizeManager;


    // Start is called before the first frame update
    void Start()
    {
        // Needs the LocalizeManager object present at Start; its Awake has already chosen the
        // language by then.
        _localizeManager = GameObject.Find("LocalizeManager").GetComponent<LocalizeManager>();
        SetText();        
    }

    void SetText() {
        TextMeshProUGUI _text = gameObject.GetComponent<TextMeshProUGUI>();
        // Always uses the subTitle font, whatever the text.
        _text.font = _localizeManager.GetFont("subTitle");

        // _ID indexes the sheet rows directly, so it must be below the row count.
        _text.text = _localizeManager.GetText(_ID);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
