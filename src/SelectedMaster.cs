/*
 * Half a second after Start, passes this transform to the RockManager as the selected master, and
 * 0.1 s later stops the first Animation found among the children, if there is one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelectedMaster : MonoBehaviour {
	RockManager _gameManager;
	
	void Start () {
		_gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
		StartCoroutine("order1",0.5f);
	}
	
	private IEnumerator order1(float time){
		yield return new WaitForSeconds(time);
		_gameManager.setPawnSelectedMasterOnStart(transform,0);
		StartCoroutine("order2",0.1f);
	}
	
	private IEnumerator order2(float time){
		yield return new WaitForSeconds(time);
		Animation _anim = gameObject.GetComponentInChildren<Animation>();
		if(_anim != null){
			_anim.Stop();
		}
	}
	
	public void deleteObject(){
		// Destroy takes effect at the end of the frame, so childCount and the indices stay fixed
		// during the loop and every child is removed.
		for(var i = 0; i < transform.childCount;i++){
			Destroy(transform.GetChild(i).gameObject);
		}
	}
	
	void Update () {
		
	}
}
