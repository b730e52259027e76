/*
 * Scales this object with screen width. selfResize sets the local x and y scale to Screen.width /
 * 750, capped at maxSize, and returns that scale times a reference scale. Start runs it only when
 * isAuto is set.
 */
using UnityEngine;

public class SmartResize : MonoBehaviour {
	Vector2 screenVector;
	[SerializeField]
	float threshold;
	public GameObject baseTarget;
	float targetSizeRate;
	float baseSizeRate;
	public float sizeThreshold;
	
	public float maxSize;
	public float _size;
	public bool isAuto;
	float targetScale;
	public float baseTargetScaleSize;
	
	void Start () {
		if(isAuto){
			selfResize();
		}
	}
	public float GetThreshold(){
		return sizeThreshold;
	}
	public float selfResize () {
		screenVector = new Vector2(Screen.width,Screen.height);
		if(maxSize == 0){
			maxSize = 1.2f;
		}

		if(baseTarget == null){
			targetScale = baseTargetScaleSize;
		}else{
			targetScale = baseTarget.transform.localScale.x;
		}
		// targetScale t cancels out: width / (750 / t) / t equals width / 750. For example, width
		// 1080 gives 1.44, which the default maxSize caps to 1.2, so _size becomes 1.2 * t.
		threshold = 750 / targetScale;
		targetSizeRate = screenVector.x / threshold;
		baseSizeRate = screenVector.x / targetScale;
		sizeThreshold = targetSizeRate / targetScale;

		if(sizeThreshold >= maxSize){
			sizeThreshold = maxSize;
		}
		_size = sizeThreshold * targetScale;
		transform.localScale = new Vector3(sizeThreshold,sizeThreshold,1);
		return _size;
	}
	
	void Update () {
		
	}
}
