using UnityEngine;

/// <summary>
/// The Organize scene's press, release and drag calls on "GesturesOrganize": a press picks the
/// piece nearest the pointer, a drag carries it, and a release over a circle puts it in that
/// circle; released anywhere else, the piece goes back to its place and leaves its circle.
/// </summary>
public class OrganizeTapController : MonoBehaviour
{
	private OrganizeViewManager _organizeViewManager;

	private Common _common;

	private Transform _PartyStage;

	private Transform _CircleStage;

	private PawnController _dragObj;

	// Screen pixels: a piece or circle farther than this from the pointer is not under it.
	public float _range = 40f;

	// Use this for initialization
	void Start()
	{
		this._common = GameObject.Find("Common").GetComponent<Common>();
		this._organizeViewManager = GameObject.Find("UI").GetComponent<OrganizeViewManager>();
		this._PartyStage = GameObject.Find("PartyStage").transform;
		this._CircleStage = GameObject.Find("CircleStage").transform;
	}

	public void TapDown(){
		_dragObj = null;
		if (this._organizeViewManager._gameState == "standby"){
			int _distance = Mathf.FloorToInt(_range * 10000);
			for (int i = 0; i < _PartyStage.childCount; i++){
				PawnController _p = _PartyStage.GetChild(i).GetComponent<PawnController>();
				_p.tapDistance = getTapDistance(_p.transform);
				if (_p.tapDistance <= _distance){
					_dragObj = _p;
					_distance = _p.tapDistance;
				}
			}
		}
	}

	public void TapUp(){
		if (_dragObj == null) return;
		Circle _circle = null;
		int _distance = Mathf.FloorToInt(_range * 10000);
		for (int i = 0; i < _CircleStage.childCount; i++){
			Circle _c = _CircleStage.GetChild(i).GetComponent<Circle>();
			_c.tapDistance = getTapDistance(_c.transform);
			if (_c.tapDistance <= _distance){
				_circle = _c;
				_distance = _c.tapDistance;
			}
			// The piece leaves the circle it stood in.
			if (_c.circleOrganizedPawn == _dragObj) _c.circleOrganizedPawn = null;
		}
		if (_circle != null){
			// The circle's former piece goes back to its place.
			if (_circle.circleOrganizedPawn != null){
				_circle.circleOrganizedPawn.transform.localPosition = _circle.circleOrganizedPawn.defaultLocalPosition;
			}
			_circle.circleOrganizedPawn = _dragObj;
			_dragObj.transform.localPosition = _circle.transform.localPosition;
		}else{
			_dragObj.transform.localPosition = _dragObj.defaultLocalPosition;
		}
		_dragObj = null;
	}

	public void OnDrag(){
		if (_dragObj != null){
			Vector3 position = Input.mousePosition;
			// The piece keeps its depth from the camera while it follows the pointer.
			position.z = _common.PositionToWorldToScreen(_dragObj.transform.position).z;
			_dragObj.transform.position = Camera.main.ScreenToWorldPoint(position);
		}
	}

	// The distance on screen from the pointer, scaled by 10000 into a whole number as the card
	// pick's tapDistance is.
	int getTapDistance(Transform _t){
		return Mathf.FloorToInt(Vector2.Distance(Input.mousePosition, _common.PositionToWorldToScreen(_t.position)) * 10000);
	}
}
