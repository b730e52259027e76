/*
 * Sends pointer press, release and drag events either to the rock manager or to the menu
 * controller, depending on the rock manager's game state string, and switches the software cursor
 * between up and down textures. Start must run first, because it looks up the shared components on
 * the objects named "Common" and "GameManager". Each event handler then reads the state and flags
 * again at the time of the call.
 */
using UnityEngine;

public class RockTapController : MonoBehaviour
{
	private RockManager _rockManager;

	private MenuController _menu;

	public GameObject _deck;

	private Common _common;

	private bool isMouseDown;

	public Texture2D _cursorUp;

	public Texture2D _cursorDown;

	// Use this for initialization
	void Start()
	{
		// Single touch keeps Input.mousePosition tied to one pointer.
		Input.multiTouchEnabled = false;
		Vector2 hotSpot = Vector2.zero;
		Cursor.SetCursor(_cursorUp, hotSpot, CursorMode.ForceSoftware);
		this._common = GameObject.Find("Common").GetComponent<Common>();
		this._rockManager = GameObject.Find("GameManager").GetComponent<RockManager>();
		this._menu = GameObject.Find("GameManager").GetComponent<MenuController>();
	}

	public void TapDown(){
		Vector2 pos = Input.mousePosition;
		_common.PositionToWorldToScreen(pos);
		var tappedPos = _common.getPosition(pos);
		Vector2 hotSpot = Vector2.zero;
		Cursor.SetCursor(_cursorDown, hotSpot, CursorMode.ForceSoftware);
		print("_gameState "+
		      this._rockManager._gameState);
		print("_turnStatus "+this._rockManager._turnStatus);
		// The menu gets the tap position on every press, before any state is checked.
		this._menu.setTapPosition(pos);
		if (this._rockManager._gameState == "standby"){
			// In standby, rock input is taken only on the "Ally" turn, or on any turn in multi
			// mode.
			if(this._rockManager._turnStatus == "Ally" || this._rockManager.isMultiMode){
				this._rockManager.tapPosition(pos);
			}
			// Setting isPullDown here makes TapUp also pass the release to the menu.
			if (_rockManager.isEnd){
				_rockManager.isPullDown = true;
			} 
		}else if (this._rockManager._gameState == "language" || this._rockManager._gameState == "menu" 
		          || this._rockManager._gameState == "mapView" || this._rockManager._gameState == "end")
		{
			
			this._menu.tapPosition(pos);
		}
	}

	public void TapUp(){
		Vector2 pos = Input.mousePosition;
		Vector2 hotSpot = Vector2.zero;
		Cursor.SetCursor(_cursorUp, hotSpot, CursorMode.ForceSoftware);
		if (this._rockManager._gameState == "standby"){
			// This is true only after a press in standby while isEnd was set.
			if (_rockManager.isPullDown){
				this._menu.releasePosition(pos);
			}
			if (this._rockManager._turnStatus == "Ally" || this._rockManager.isMultiMode){
				this._rockManager.releasePosition(pos);
			}
		}else if (this._rockManager._gameState == "language" || this._rockManager._gameState == "menu" || this._rockManager._gameState =="mapView" || this._rockManager._gameState == "end")
		{
			this._menu.releasePosition(pos);

		}		
	}

	public void OnDrag(){
		Vector2 position = Input.mousePosition;
		if (this._rockManager._gameState == "standby"){
			if (this._rockManager.isPullDown){
				
			}
			if (this._rockManager._turnStatus == "Ally" ||  _rockManager.isMultiMode){
				
			}
		}else if (this._rockManager._gameState == "menu"|| this._rockManager._gameState == "mapView"){
			this._menu.movePosition(position);
		}		
	}

	void Update()
	{
		
	}
}
