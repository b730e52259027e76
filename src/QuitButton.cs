/*
 * Animates one menu button with DOTween. Start caches a child highlight, the scene's RockManager
 * and SoundManager and this RectTransform, and the public methods then slide, scale and highlight
 * the button. A tap plays a click, has the manager open the bag and switch off the menu and start
 * buttons, and hides this button.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class QuitButton : MonoBehaviour {
	GameObject _highLight;
	RockManager _gameManager;
	RectTransform _rect;
	SoundManager _SE;
	
	// Use this for initialization
	void Start () {
		// The lookups throw unless there is a child named highLight and scene objects named
		// GameManager and SoundManager. Every public method uses these fields, so Start must run
		// before any of them.
		_highLight = transform.Find("highLight").gameObject;
		_highLight.SetActive(false);
		_gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
		_SE = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		_rect = gameObject.GetComponent<RectTransform>();
	}
	
	public void StartIn(){
		Vector2 fromPosition = _rect.anchoredPosition;
		Vector2 toPosition = _rect.anchoredPosition;
		fromPosition.x = -300.0f;
		_rect.anchoredPosition = fromPosition;
		_rect.DOAnchorPos(toPosition,0.3f).SetEase(Ease.OutSine);
		Vector3 smallScale = new Vector3(0.9f,0.9f,0.9f);
		transform.localScale = smallScale;
	}

	public void OnActive(){
		gameObject.SetActive(true);
		_highLight.SetActive(false);
		Vector3 normalScale = new Vector3(1f,1f,1f);
		transform.DOScale(normalScale,0.1f).SetEase(Ease.OutBack);
	}

	public void OnOver(){
		_highLight.SetActive(true);
		Vector3 bigScale = new Vector3(1.05f,1.05f,1.05f);
		transform.DOScale(bigScale,0.1f).SetEase(Ease.OutBack);
	}

	public void OnTap(){
		_SE.playSE("click1");
		_gameManager.openBag();
		gameObject.SetActive(false);
		_gameManager.menuButtonOff();
		_gameManager.game_startButtonOff();
	}

	public void TapOut(){
		Vector3 toScale = new Vector3(0.8f,0.8f,0.8f);
		transform.DOScale(toScale,0.05f).SetEase(Ease.Linear);
		
		Vector3 toScale2 = new Vector3(0.9f,0.9f,0.9f);
		// The 0.05 s delay starts this tween just as the first one ends, so the button dips to 0.8
		// and then settles at the 0.9 resting scale that StartIn also uses.
		transform.DOScale(toScale2,0.05f).SetDelay(0.05f).SetEase(Ease.Linear);
	}

	public void Hidden(){
		gameObject.SetActive(false);
	}

	public void OnOut(){
		Vector3 normalScale = new Vector3(1f,1f,1f);
		transform.DOScale(normalScale,0.2f).SetEase(Ease.OutBack);
		_highLight.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
