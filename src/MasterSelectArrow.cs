/*
 * Animates a card-select arrow and pages the MasterSelectView on its parent. Hovering grows it to
 * 1.2 and shows the highlight, and OutOver returns it to 1. OnTap plays the click1 sound, changes
 * the card and plays a bounce from 1 to 1.2.
 */
using UnityEngine;
using DG.Tweening;

public class MasterSelectArrow : MonoBehaviour
{
	GameObject _highLight;
	RockManager _gameManager;
	RectTransform _rect;
	MasterSelectView _masterSelectView;
	Transform _diorama;
	SoundManager _SE;
	void Start ()
	{
		_highLight = transform.Find("highLight").gameObject;
		_highLight.SetActive(false);
		_gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
		_SE = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		_masterSelectView = transform.parent.GetComponent<MasterSelectView>();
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
		float _scale = 1.2f;
		Vector3 _buttonScale = new Vector3(_scale, _scale, _scale);
		transform.DOScale(_buttonScale, 0.1f).SetEase(Ease.OutBack);
	}
		public void OutOver()
	{
		_highLight.SetActive(false);
		Vector3 _buttonScale = new Vector3(1f, 1f, 1f);
		transform.DOScale(_buttonScale, 0.1f).SetEase(Ease.OutBack);
	}
	public void OnTap()
	{
		_SE.playSE("click1");
		// Only an object named exactly rightArrow sends Left. Any other name, the left arrow
		// included, sends Right.
		if(this.name == "rightArrow")
		{
				_masterSelectView.cardChange("Left", false);
		}
		else
		{
			_masterSelectView.cardChange("Right", false);
		}
		Click();
	}
	void Click()
	{
		//縮む
		Vector3 _buttonScale = new Vector3(1f, 1f, 1f);
		transform.DOScale(_buttonScale, 0.05f).SetEase(Ease.Linear);
		//大きくして戻る。
		Vector3 _buttonScale2 = new Vector3(1.2f, 1.2f, 1.2f);
		// Starts once the 0.05 s shrink to 1 ends, so the arrow ends at its hover size of 1.2.
		transform.DOScale(_buttonScale2, 0.05f).SetEase(Ease.Linear).SetDelay(0.05f);
	}
	public void TapOut()
	{
	}
	void Update()
	{

	}
}
