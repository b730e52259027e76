/*
 * Handles the hover highlight and the open action for one main menu item. Start collapses the
 * "belt" image beside the item to zero width and sets the text to brown. OnOver turns the text
 * light, moves the belt to the item and widens it over 0.3 s. OutOver turns the text brown again
 * and shrinks the belt. OpenBox asks MenuController to open the box, clears the hover and hides
 * the parent menu after 0.3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class MainMenuUI : MonoBehaviour {
    Image _belt;
    TextMeshProUGUI _text;
    MenuController _menu;

    // Start is called before the first frame update
    void Start() {
        _belt = transform.parent.Find("belt").GetComponent<Image>();
        Vector3 _scale = new Vector3(0f, 1f, 1f);
        _belt.transform.localScale = _scale;

         _text = gameObject.GetComponent<TextMeshProUGUI>();
        _text.color = new Color(0.2352941f, 0.1843137f, 0.1764706f);

        _menu = GameObject.Find("GameManager").GetComponent<MenuController>();
    }

    IEnumerator changeTextWhite(float time) {
        yield return new WaitForSeconds(time);
        _text.color = new Color(0.9686275f, 0.9372550f, 0.8705883f);
    }

    IEnumerator changeTextBrown(float time) {
        yield return new WaitForSeconds(time);
        _text.color = new Color(0.2352941f, 0.1843137f, 0.1764706f);
    }

    public void OpenBox() {
        _menu.openBoxByButton();
        OutOver();
        // Invoke is called by name; its 0.3 s delay matches the belt shrink, so the menu hides
        // once the shrink finishes.
        Invoke("MenuOff", 0.3f);
    }

    public void MenuOff() {
        transform.parent.gameObject.SetActive(false);
    }

    public void MenuOn() {
        transform.parent.gameObject.SetActive(true);
    }


    public void OnOver() {
        _text.color = new Color(0.9686275f, 0.9372550f, 0.8705883f);

        Vector3 _pos = transform.localPosition;
        // The belt sits at x = -220 and 66 units above the item's own y.
        _pos.x = -220f;
        _pos.y = _pos.y + 66f;
        _belt.transform.localPosition = _pos;
        // Stops any running belt tween first, so a quick over and out cannot leave two scale
        // tweens fighting.
        _belt.transform.DOKill();  
        _belt.transform.DOScaleX(1f, 0.3f);
    }

    public void OutOver() {
        _text.color = new Color(0.2352941f, 0.1843137f, 0.1764706f);
        _belt.transform.DOKill();   
        _belt.transform.DOScaleX(0f, 0.3f);
    }

    // Update is called once per frame
    void Update() {
        
    }
}
