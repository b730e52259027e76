/*
 * Uses the same animations as the back button, but its tap confirms a choice. OnTap asks the
 * MasterSelectView on its parent for the selected index and takes that child of the object named
 * Diorama. It looks up a master ID from the child's name, turns the dioramas off, closes the bag
 * by that ID and then closes it with no argument.
 */
using UnityEngine;
using DG.Tweening;

public class MasterConfirmButton : MonoBehaviour
{
	GameObject _highLight;
	RockManager _gameManager;
	RectTransform _rect;
	MasterSelectView _masterSelectView;
	Transform _diorama;

	void Start ()
	{
		_highLight = transform.Find("highLight").gameObject;
		_highLight.SetActive(false);
		_gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
		// The view is read from the parent, so this button must sit directly under the
		// MasterSelectView object.
		_masterSelectView = transform.parent.GetComponent<MasterSelectView>();
		_diorama = GameObject.Find("Diorama").transform;
		_rect = gameObject.GetComponent<RectTransform>();
	}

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
		int _index = _masterSelectView.GetSelectMasterID();
		// The selected index must be a valid child index of Diorama, or GetChild throws. The ID
		// comes from the child's name, not from the index.
		Transform _target = _diorama.GetChild(_index);
		int _ID = _masterSelectView.GetMasterID(_target.name);
		print("_target " + _target.name);
		print("_ID " + _ID);
		// Dioramas are turned off before either bag call, using the ID already read from the
		// target.
		_masterSelectView.dioramaAllOff();
		_gameManager.closeBagByID(_ID);
		_gameManager.closeBag();
	}
	public void TapOut()
	{
		//縮む
		Vector3 _buttonScale = new Vector3(0.8f, 0.8f, 0.8f);
		transform.DOScale(_buttonScale, 0.05f).SetEase(Ease.Linear);
		//大きくして戻る。
		Vector3 _buttonScale2 = new Vector3(0.9f, 0.9f, 0.9f);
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
