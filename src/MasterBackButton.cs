/*
 * Animates a back button and handles its tap. Start caches several objects that the other methods
 * use: the child highLight, the RockManager on GameManager, the MasterSelectView on
 * DioramaMasterView and the button's own RectTransform. StartIn slides the button in from x 300
 * and sets its scale to 0.9. Hover and out calls toggle the highlight and tween the scale. OnTap
 * closes the bag with null, hides the button and turns all dioramas off.
 */
using UnityEngine;
using DG.Tweening;

public class MasterBackButton : MonoBehaviour
{
	GameObject _highLight;
	RockManager _gameManager;
	RectTransform _rect;
	MasterSelectView _masterSelectView;

	void Start ()
	{
		_highLight = transform.Find("highLight").gameObject;
		_highLight.SetActive(false);
		_gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
		_masterSelectView = GameObject.Find("DioramaMasterView").GetComponent<MasterSelectView>();
		_rect = gameObject.GetComponent<RectTransform>();
	}

	/// <summary>
	/// Relies on _rect from Start, so it must run after Start. The end position is read before the
	/// jump to x 300, so the slide returns to where the button was.
	/// </summary>
	public void StartIn()
	{
		//ずらし
		Vector2 _tempPos = _rect.anchoredPosition;
		Vector2 _endPos = _rect.anchoredPosition;
		_tempPos.x = 300;
		_rect.anchoredPosition = _tempPos;
		_rect.DOAnchorPos(_endPos, 0.3f).SetEase(Ease.OutSine);
		//最初の大きさ指定
		Vector3 _tempScale = new Vector3(0.9f, 0.9f, 0.9f);
		transform.localScale = _tempScale;
	}
	public void OnActive()
	{
		gameObject.SetActive(true);
		_highLight.SetActive(false);
		Vector3 _buttonScale = new Vector3(1.00f, 1.00f, 1.00f);
		transform.DOScale(_buttonScale, 0.1f).SetEase(Ease.OutBack);
	}
	public void OnOver()
	{
		_highLight.SetActive(true);
		Vector3 _buttonScale = new Vector3(1.05f, 1.05f, 1.05f);
		transform.DOScale(_buttonScale, 0.1f).SetEase(Ease.OutBack);
	}
	public void OnTap()
	{
		_gameManager.closeBag(null);
		gameObject.SetActive(false);
		_masterSelectView.dioramaAllOff();
	}
	public void TapOut()
	{
		//縮む
		Vector3 _buttonScale = new Vector3(0.8f, 0.8f, 0.8f);
		transform.DOScale(_buttonScale, 0.05f).SetEase(Ease.Linear);
		//大きくして戻る。
		Vector3 _buttonScale2 = new Vector3(0.9f, 0.9f, 0.9f);
		// The delay matches the first tween's 0.05 s, so the 0.8 squash finishes before the scale
		// settles at 0.9.
		transform.DOScale(_buttonScale2, 0.05f).SetEase(Ease.Linear).SetDelay(0.05f);
	}
	public void Hidden()
	{
		gameObject.SetActive(false);
	}

	public void OnOut()
	{
		Vector3 _buttonScale = new Vector3(1.0f, 1.0f, 1.0f);
		transform.DOScale(_buttonScale, 0.2f).SetEase(Ease.OutBack);
		_highLight.SetActive(false);
	}
	void Update()
	{

	}
}
