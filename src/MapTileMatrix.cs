/*
 * Builds a 4-by-6 board of tile GameObjects as children named "1" to "24" in row-major order, and
 * keeps three parallel 24-entry int arrays (matrix contents, walls, appearance) indexed by tile
 * number minus one. Start caches the Common, RockManager and MapViewManager components, loads the
 * matrix and appear arrays from MapViewManager strings, then instantiates the tiles; resetTile
 * repeats both steps. Cells are addressed by 1-based (column, row) vectors converted to array
 * indices and to and from local positions. The search methods set startTileMx, which makeWalls and
 * appearTiles then read. Colour setters record each tile's state in Tile.movableStatus, and a
 * "grey" status blocks the blue and red setters.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;


public class MapTileMatrix : MonoBehaviour 
{
	/// <summary>
	/// Column count; InitializeTile sets it to 4 and copies it into MaxHorizontal, and
	/// checkMatrixIsSide uses it as the right-hand edge.
	/// </summary>
	public int roomWidths;
	/// <summary>
	/// Tile size in local units, 0.25 by 0.375, the same size makeTiles uses to lay the tiles out.
	/// </summary>
	public Vector2 matrixScale;

	public int MaxHorizontal;
	public int MaxVertical;

	/// <summary>
	/// Column counter for makeTiles; it runs 1..MaxHorizontal and wraps back to 1.
	/// </summary>
	int verticalNumber;
	/// <summary>
	/// Row counter for makeTiles; it grows by one each time the column counter wraps.
	/// </summary>
	int horizontalNumber;
	public GameObject _tilePrefab;
	GameObject _matrixTile;

	public Vector2 screenVector;
	RockManager _gameManager;

	public int nearLimit;

	Vector3 basePos = new Vector3(0,0,0);

	int Xbuffa;
	int Ybuffa;
	/// <summary>
	/// Layout offset written by makeTiles; PositionToMatrix subtracts it, and its z is the resting
	/// depth tiles return to when they appear.
	/// </summary>
	public Vector3 _buffa;

	MapViewManager _mapViewManager;
	Common _common;

	public Vector2 startTileMx;
	/// <summary>
	/// Shuffled non-wall cells gathered by makeWalls; SearchTargetNumberPosition2 removes entries
	/// from the front, so each call yields a different cell.
	/// </summary>
	public List<Vector2> safeTiles;

	string wallArrayString;
	public string matrixArrayString;
	public string appearArrayString;
	public GameObject[] tilePrefabsArray;
	public GameObject wallPrefab;

	[SerializeField]
	int[] matrixArray; // 1 for playable tile, 0 for not
	int[] wallArray; //if 1 means not possible to move

	/// <summary>
	/// A 1 marks a tile that has been raised, either loaded that way or set by upToTiles, so it is
	/// not animated again.
	/// </summary>
	int[] appearArray;

	void Start ()
	{
		screenVector = new Vector2(Screen.width,Screen.height);

		// These lookups must run before InitializeTile, which calls into _mapViewManager.
		_common = GameObject.Find("Common").GetComponent<Common>();
		_gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
        _mapViewManager = GameObject.Find("3D").GetComponent<MapViewManager>();


        InitializeTile();
		makeTiles();
	}
	
	/// <summary>
	/// Resets the layout constants and counters and allocates zeroed arrays, so it must run before
	/// makeTiles; the wall array is never loaded and stays all zero until arrayContainSwitch2
	/// writes to it.
	/// </summary>
	void InitializeTile()
    {
		nearLimit = 3;
		roomWidths = 4;
		matrixScale.x = 0.25f;
		matrixScale.y = 0.375f;

		matrixArray = new int[24];
		wallArray = new int[24];
		appearArray = new int[24];
			
		MaxHorizontal = roomWidths;
		MaxVertical = 6;
		verticalNumber = 1;
		horizontalNumber = 1;

		wallArrayString = null;

		matrixArrayString = _mapViewManager.loadStringArrays("mapMatrixArrays");
		appearArrayString = _mapViewManager.loadStringArrays("mapAppearArrays");

		if(wallArrayString == null)
        {
			print("load [wall] string is null");
        }
	

		if(matrixArrayString != null)
        {
			print("load matrix : "+ matrixArrayString);
			List<int> matrixList = _mapViewManager.decomposeStringToList(matrixArrayString);

			// The decoded list must hold at least 24 values, or the indexer throws; any extra
			// values are ignored.
			switchListToArrays(matrixArray,matrixList);
        }
        else
        {
			print("load [matrix] string is null");
        }
		
		if(appearArrayString != null)
        {
			print("load appear : "+ appearArrayString);
			List<int> appearList = _mapViewManager.decomposeStringToList(appearArrayString);
			switchListToArrays(appearArray,appearList);
        }
        else
        {
			print("load [appear] string is null");
		}
	
    }

	/// <summary>
	/// Finds the first cell whose matrix value equals _objectType and returns its position with z
	/// -0.4, also recording it as startTileMx. If none matches, it returns the zero vector and
	/// leaves startTileMx unchanged. Without loaded matrix data, it picks a random non-wall tile
	/// instead.
	/// </summary>
	public Vector3 SearchTargetNumberPosition(int _objectType)
    {
		Vector2 _reVector = new Vector2(0,0);
		Vector3 _returnVect = new Vector3(0,0,0);
		if( matrixArrayString != null)
        {
		for(int i = 0;i<matrixArray.Length;i++)
			{
				if(matrixArray[i] == _objectType)
				{
					_reVector = arrayToMatrix(i);

					startTileMx = _reVector;

					_returnVect = MatrixToPosition(_reVector);

					_returnVect.z = -0.4f;

					break;

				}
			}
        }
        else
        {
			//pick a random mx

			_returnVect = GetRandomTile().transform.localPosition;

			// Rebuilds the cell from the tile's own local position, so it depends on _buffa having
			// been set by makeTiles.
			startTileMx = PositionToMatrix(_returnVect);

			_returnVect.z = -0.4f;

		}
		return _returnVect;
	}

	/// <summary>
	/// Same search as SearchTargetNumberPosition, but without matrix data it takes the next cell
	/// from safeTiles. That branch needs makeWalls to have filled the list, throws once the list is
	/// empty, and does not update startTileMx.
	/// </summary>
	public Vector3 SearchTargetNumberPosition2(int _objectType)
    {
		Vector2 _reVector = new Vector2(0,0);
		Vector3 _returnVect = new Vector3(0,0,0);
		if( matrixArrayString != null)
        {
		for(int i = 0;i<matrixArray.Length;i++)
			{
				if(matrixArray[i] == _objectType)
				{
					_reVector = arrayToMatrix(i);

					startTileMx = _reVector;

					_returnVect = MatrixToPosition(_reVector);

					_returnVect.z = -0.4f;

					break;

				}
			}
        }
        else
        {
            //pick a random mx
            _reVector = safeTiles[0];
			safeTiles.RemoveAt(0);
			_returnVect = MatrixToPosition(_reVector);

			_returnVect.z = -0.4f;

		}
		return _returnVect;
	}

	/// <summary>
	/// Returns a copy of every matrix value in index order, or an empty list when no matrix string
	/// was loaded.
	/// </summary>
	public List<int> GetEnemySet()
    {
		List<int> _re = new List<int>();

		if(matrixArrayString != null)
        {
			for(int i = 0; i< matrixArray.Length; i++)
            {
				
                    _re.Add(matrixArray[i]);


                
            }


        }
		return _re;
    }

	/// <summary>
	/// Copies list values into the caller's array by position, overwriting it in place.
	/// </summary>
	private void switchListToArrays(int[] _array,List<int> _list)
    {
		for(int i = 0;i< _array.Length;i++)
        {

			_array[i] = _list[i];
		}

    }

	/// <summary>
	/// Joins values with '#', so {1,0,2} becomes "1#0#2" and an empty array becomes "".
	/// </summary>
	public string saveArrayToString(int[] _array)
    {

		string _re ="";

		for(int i = 0; i<_array.Length;i++)
        {
            if (i == _array.Length -1)
            {
                _re += _array[i];
            }
            else
            {
                _re += (_array[i] + "#");
            }
				
		}
		return _re;

    }

	/// <summary>
	/// Collects the 1-based names of all tiles whose wall value is 0, passes them to
	/// _common.reshuffleList, and returns the child named by the first entry. If every tile is a
	/// wall, the list is empty and indexing it throws.
	/// </summary>
	public GameObject GetRandomTile()
    {
        List<int> _list = new List<int>();


        for (int i = 0; i < wallArray.Length; i++)
        {
            if (wallArray[i] == 0)
            {
                int buffI = i + 1;
                _list.Add(buffI);
            }
            
        }

        _common.reshuffleList(_list);

        return transform.Find(_list[0].ToString()).gameObject;
    }

	/// <summary>
	/// These getters return the live arrays, so a caller's writes change this board's state
	/// directly.
	/// </summary>
	public int[] GetWallArray()
    {
		return wallArray;

    }

	public int[] GetMatrixArray()
    {
		return matrixArray;

	}

	public int[] GetAppearArray()
	{
		return appearArray;

	}


	/// <summary>
	/// True for cells in column 1 or row 1, or at column roomWidths or beyond, or at row
	/// MaxVertical or beyond. For example, (2,3) is false and (4,3) is true.
	/// </summary>
	bool checkMatrixIsSide(Vector2 mx)
	{
		bool isSide = false;


		if((mx.x <= 1 || mx.y <= 1 )||( mx.x >=  roomWidths || mx.y >= MaxVertical))
		{
			isSide = true;
		}


		return isSide;
	}

	/// <summary>
	/// Gathers the in-bounds, non-wall orthogonal neighbours of mx and shuffles them. The integer
	/// Random.Range excludes its upper bound, so with three neighbours rnd is 0 or 1, and with one
	/// neighbour it is 0.
	/// </summary>
	Vector2 randomDirectionAdvance(Vector2 mx)
	{
		List<Vector2> _allowedList = new List<Vector2>();

		Vector2 buffMx = new Vector2(mx.x+1,mx.y);
		if(checkMoveAvaiable4(buffMx))
        {
			_allowedList.Add(buffMx);
        }
		buffMx = new Vector2(mx.x-1,mx.y);
		if (checkMoveAvaiable4(buffMx))
		{
			_allowedList.Add(buffMx);
		}
		buffMx = new Vector2(mx.x,mx.y+1);
		if (checkMoveAvaiable4(buffMx))
		{
			_allowedList.Add(buffMx);
		}
		buffMx = new Vector2(mx.x,mx.y-1);
		if (checkMoveAvaiable4(buffMx))
		{
			_allowedList.Add(buffMx);
		}

		reshuffleVector2(_allowedList);

		int rnd = UnityEngine.Random.Range(0,_allowedList.Count - 1);

		return _allowedList[rnd];
	}

	int randomAdvance()
    {
		// The integer overload excludes 5, so this returns 2, 3 or 4.
		return UnityEngine.Random.Range(2, 5);
	}

	int randomWallStart()
    {
		// A 0-based index, 0..23, in the form arrayToMatrix expects.
		return UnityEngine.Random.Range(0, wallArray.Length);
    }


	/// <summary>
	/// Needs startTileMx to be set first. Every cell not holding 2 has its tile moved to z -3, and
	/// the non-wall ones form a freshly shuffled safeTiles. Any other cell loaded with the value 2
	/// is skipped as well.
	/// </summary>
	public void makeWalls()
    {

		print("startTileMx " + startTileMx);
		arrayContainSwitch(2, startTileMx); //mark startTile as start

		List<Vector2> wallList = new List<Vector2>();
		Vector2 startVector = arrayToMatrix(randomWallStart());
		print("wallList count "+ wallList.Count);
		safeTiles = new List<Vector2>();

		for(int i = 0;i< matrixArray.Length;i++)
        {

				Vector2 buffVect = arrayToMatrix(i);
				if (matrixToArrayContain(buffVect) != 2)
				{
					// Tile names are 1-based, so index i maps to the child named i+1.
					Transform tileTransform = transform.Find((i + 1).ToString());
					Vector3 sitLocPos = tileTransform.localPosition;
						sitLocPos.z = -3f;

				tileTransform.localPosition = sitLocPos;

					if (matrixToWallContain(buffVect) == 0)
					{
						safeTiles.Add(buffVect);
					}

				}

        }

		reshuffleVector2(safeTiles);
	}

	/// <summary>
	/// With appear data, each tile marked 1 is set straight to its resting depth without animation.
	/// Without it, only the neighbours of startTileMx are raised, through upToTiles.
	/// </summary>
	public void appearTiles()
    {
		if (appearArrayString != null)
        {
			print("appearArray length "+appearArray.Length);
			print("appearArrayString "+appearArrayString);
			for (int i = 0; i < appearArray.Length; i++)
            {
				string _tilename = (i + 1).ToString();

				Transform tileTransform = transform.Find(_tilename);


				

				if(appearArray[i] == 1)
                {
					Vector3 sitLocPos = tileTransform.localPosition;

					tileTransform.localPosition = sitLocPos;
					float z = UnityEngine.Random.Range(-0.015f, 0.015f);
					// Same rest depth as makeTiles uses: a random jitter of ±0.015 plus _buffa.z.
					sitLocPos.z = z + _buffa.z;

					tileTransform.localPosition = sitLocPos;
				}
			}
		}
		else
        {
			print("load [appear] string is null");

			upToTiles(startTileMx);
		}
	}

	/// <summary>
	/// Raises the in-grid orthogonal neighbours of mx that are not yet marked in appearArray. Each
	/// one is snapped to z 0.4 and then tweened to its resting depth, with a random delay of 0–0.05
	/// s and a random duration of 0.3–0.7 s. Only z changes; x and y keep their values.
	/// </summary>
	public void upToTiles(Vector2 mx)
    {
		List<Vector2> _allowedList = new List<Vector2>();

		Vector2 buffMx = new Vector2(mx.x + 1, mx.y);

		if (checkMoveAvaiable3(buffMx))
		{
			_allowedList.Add(buffMx);
		}
		buffMx = new Vector2(mx.x - 1, mx.y);
		if (checkMoveAvaiable3(buffMx))
		{
			_allowedList.Add(buffMx);
		}
		buffMx = new Vector2(mx.x, mx.y + 1);
		if (checkMoveAvaiable3(buffMx))
		{
			_allowedList.Add(buffMx);
		}
		buffMx = new Vector2(mx.x, mx.y - 1);
		if (checkMoveAvaiable3(buffMx))
		{
			_allowedList.Add(buffMx);
		}

		for(int i = 0;i< _allowedList.Count; i++)
        {
			
			string _tilename = matrixToArray(_allowedList[i]).ToString();

			Transform tileTransform = transform.Find(_tilename);



			if (matrixToAppearContain(_allowedList[i]) == 0)
			{
				Vector3 sitLocPos = tileTransform.localPosition;
				sitLocPos.z = 0.4f;

				tileTransform.localPosition = sitLocPos;
				float z = UnityEngine.Random.Range(-0.015f, 0.015f);
				sitLocPos.z = z + _buffa.z;
				float delay = UnityEngine.Random.Range(0f, 0.05f);
				float aniTime = UnityEngine.Random.Range(0.3f, 0.7f);
				
				// Marks the cell before the tween runs, so a repeat call for the same centre skips
				// it.
				arrayContainSwitch3(1, _allowedList[i]);

				GameObject _onPiece = _mapViewManager.searchPawnFromMx(_allowedList[i]); //check for pawns on tile

				if (_onPiece != null)  // if tile has pawn on it move pawn along
				{
					// Only pawns of character type 3 are moved, to the tile's target x and y at z
					// -0.3.
					if (_onPiece.GetComponent<PawnController>().characterType == 3)
					{
						Vector3 _buffa3d = sitLocPos;
						_buffa3d.z = -0.3f;
						_onPiece.transform.localPosition = _buffa3d;
					}
				}

				HOTween.To(tileTransform, aniTime, new TweenParms()
					.Prop("localPosition", sitLocPos)
					.Delay(delay)
					.Ease(EaseType.EaseOutBack)
					.OnStart(adjustPos, tileTransform));

				
			}
		}
    }

	private void upTile(TweenEvent data)
	{
		Transform _buffTra = data.parms[0] as Transform;

	}

	/// <summary>
	/// Reads the Transform passed through OnStart's parameters and zeroes its z.
	/// </summary>
	private void adjustPos(TweenEvent data)
	{
		Transform caller = (data.parms[0] as Transform);

		Vector3 posA = caller.localPosition;
		posA.z = 0f;
		caller.localPosition = posA;
	}

	/// <summary>
	/// Instantiates MaxHorizontal*MaxVertical tiles and relies on the counters that InitializeTile
	/// reset. For tile 1 (column 1, row 1) the position is x = 0.125 - 0.5 = -0.375 and y = -0.1875
	/// + 0.65 = 0.4625, with z = jitter + 0.1.
	/// </summary>
	void makeTiles()
    {
		for (int i = 1; i <= MaxHorizontal*MaxVertical; i++)
        {
            if (verticalNumber >= MaxHorizontal+1)
            {
                verticalNumber = 1;
                horizontalNumber += 1;
            }

            _matrixTile = Instantiate(_tilePrefab);

			_matrixTile.transform.parent = transform;


			float z = UnityEngine.Random.Range(-0.015f, 0.015f);
			
			int ranItem = UnityEngine.Random.Range(0,tilePrefabsArray.Length);

			// Local offset of the random art child inside its tile holder.
			Vector3 stratePostion = new Vector3(0.005f,0f,-0.35f);

			GameObject childTileObject = _common.InstantObject(
				tilePrefabsArray[ranItem],
				_matrixTile.transform,
				stratePostion);
			childTileObject.name = "tile";


			Vector3 originTileSize = new Vector3(0.25f, 0.375f, 0.1f);
			Vector3 tileSize = tilePrefabsArray[ranItem].transform.localScale;

			_buffa = new Vector3(-0.5f,0.65f, 0.1f);

            _matrixTile.transform.localPosition = new Vector3((verticalNumber - 1) * originTileSize.x + (originTileSize.x / 2) + _buffa.x, -((horizontalNumber - 1) * originTileSize.y + (originTileSize.y / 2)) + _buffa.y,  z + _buffa.z);

            verticalNumber += 1;

			//flip game tiles
			int flip = UnityEngine.Random.Range(0, 4);
			if (flip == 0)
			{
				tileSize = new Vector3(tileSize.x, tileSize.y, tileSize.z);
			}
			else if (flip == 1)
			{
				tileSize = new Vector3(tileSize.x, -tileSize.y, tileSize.z);
			}
			else if (flip == 2)
			{
				tileSize = new Vector3(-tileSize.x, -tileSize.y, tileSize.z);
			}
			else if (flip == 3)
			{
				tileSize = new Vector3(tileSize.x, tileSize.y, tileSize.z);
			}
			
			childTileObject.transform.localScale = tileSize;

			// This name is the 1-based tile number that transform.Find and GameObject.Find look up
			// everywhere else.
			_matrixTile.gameObject.name = i.ToString();

			// The Tile stores its cell as derived back from its position; for tile 1 this gives
			// (1,1).
			Vector2 reVect = (PositionToMatrix(_matrixTile.transform.localPosition));

			Tile _tile = _matrixTile.GetComponent<Tile>();
			_tile._mx = reVect;

			_tile.movableStatus = "Default";
        }
        
    }

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the old children, with the same names,
	/// still exist while makeTiles adds the new ones.
	/// </summary>
	public void resetTile()
    {
		for(int i = 0; i< transform.childCount; i++)
        {
			Destroy(transform.GetChild(i).gameObject);
        }

		InitializeTile();
		makeTiles();
    }


	/// <summary>
	/// Takes a 0-based index. With 4 columns, 5 becomes (2,2), and matrixToArray turns (2,2) back
	/// into 6, the 1-based number.
	/// </summary>
	public Vector2 arrayToMatrix(int num)
	{
		return (new Vector2{ x = Mathf.FloorToInt(num % (MaxHorizontal)) + 1, y = Mathf.FloorToInt(num/ (MaxHorizontal)) + 1});
	}

	/// <summary>
	/// Returns the shuffled border cells (column 1 or 4, row 1 or 6) whose matrix value is 0. The
	/// 4-by-6 board has 16 border cells in all.
	/// </summary>
	public List<Vector2> makeSafeList3()
    {
		List<Vector2> _safeList = new List<Vector2>();

		for(int i = 0; i< matrixArray.Length; i++)
        {
			if(matrixArray[i] == 0 )
            {
				Vector2 mxBuff = arrayToMatrix(i);
				if( mxBuff.x == 1 || mxBuff.y == 1 || mxBuff.x == MaxHorizontal|| mxBuff.y == MaxVertical)
                {
					_safeList.Add(mxBuff);
				}
            }
        }
		reshuffleVector2(_safeList);

		return _safeList;

	}


	/// <summary>
	/// Shuffles the list in place: each slot i swaps with a random slot from i to Count-1.
	/// </summary>
	void reshuffleVector2(List<Vector2> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			Vector2 temp = list[i];
			int randomIndex = UnityEngine.Random.Range(i, list.Count);
			list[i] = list[randomIndex];
			list[randomIndex] = temp;
		}
	}

	public void tileDefault(Vector2 mx)
    {
		int arrayNum = matrixToArray(mx);
    }

	/// <summary>
	/// GameObject.Find searches the whole scene by name, not just this board's children.
	/// </summary>
	public string getTileType(Vector2 mx)
    {
        int arrayNum = matrixToArray(mx);

        GameObject tile = GameObject.Find(arrayNum.ToString());
        return tile.GetComponent<Tile>().tileType;
    }

    /// <summary>
    /// Accepts columns 1..MaxHorizontal and rows 1..MaxVertical; checkMoveAvaiable2 and
    /// checkTargetSearch apply the same range.
    /// </summary>
    public bool floorLimitCheck(Vector2 mx)
    {
        bool _re = false;

            if (mx.x > 0 && mx.y > 0 && mx.x <= MaxHorizontal && mx.y <= MaxVertical)
            {
                _re = true;
                
            }
            else
            {
                _re = false;
                

            }

        return _re;
    }

    /// <summary>
    /// The inner test repeats floorLimitCheck, so the result equals floorLimitCheck alone.
    /// </summary>
    public bool checkMoveAvaiable3(Vector2  mx)
	{
		bool _re= false;

		if (floorLimitCheck(mx))
        {
            if (mx.x <= 0 || mx.x > MaxHorizontal
					|| mx.y <= 0 || mx.y > MaxVertical)
			{
				_re = false;

			}
			else
			{
					_re = true;

			}
        }
        else
        {
            _re = false;
        }

		return _re;
	}
	/// <summary>
	/// Same bounds as checkMoveAvaiable3, and additionally requires the wall value to be 0.
	/// </summary>
	public bool checkMoveAvaiable4(Vector2  mx)
	{
		bool _re= false;

		if (floorLimitCheck(mx))
        {
			if (mx.x <= 0 || mx.x > MaxHorizontal
					|| mx.y <= 0 || mx.y > MaxVertical)
			{
				_re = false;

			}
			else
			{
					_re = true;

					if(matrixToWallContain(mx) == 0)
                    {
						_re = true;
					}
					else
                    {
						_re = false;
                    }
			}
		}
		else
        {
			_re = false;
        }



		return _re;
	}
	/// <summary>
	/// Treats baseNum+moveNum as a 1-based tile number; base 5 plus move 4 reads matrixArray[8],
	/// one row below. A sum outside 1..24 throws.
	/// </summary>
	public int checkMoveAvaiable(int baseNum,int moveNum)
    {
		int _re = 0;
		
		int baseSearch = moveNum + baseNum;
			_re = matrixArray[baseSearch - 1];

		return _re;

    }

	public bool checkMoveAvaiable2(Vector2 mx)
    {

		bool _re= false;

			if (mx.x <= 0 || mx.x >= MaxHorizontal+1
					|| mx.y <= 0 || mx.y >= MaxVertical+1)
			{
				_re = false;
		
			}
			else 
			{
					_re = true;
				
			}

		return _re;
    }

	public bool checkTargetSearch(Vector2  mx)
	{
		bool _re=false;
		if (mx.x <= 0 || mx.x >= MaxHorizontal+1
				|| mx.y <= 0 || mx.y >= MaxVertical+1)
		{
			_re = false;
			
		}
		else 
		{
				_re = true;
		}
		return _re;
	}

	/// <summary>
	/// Colours tile baseNum+moveNum blue regardless of its current status. The matrix read still
	/// throws for an out-of-range sum.
	/// </summary>
	public void moveAvaiableColor(int baseNum,int moveNum)
    {

		int baseSearch = moveNum + baseNum;
		
		int  _returnNum = matrixArray[baseSearch - 1];

		GameObject tile = GameObject.Find(baseSearch.ToString());
		UIWidget sprite = tile.GetComponentInChildren<UIWidget>();
		tile.GetComponent<Tile>().movableStatus = "blue";
		sprite.color = Color.blue;
	}

	/// <summary>
	/// Grey tiles keep their colour; blue, red and the generic matrixColor leave them untouched.
	/// </summary>
	public void matrixColorBlue(Vector2 mx)
	{

        if (checkMatrixColor(mx) != "grey")
        {
			int arrayNum = matrixToArray(mx);
			GameObject tile = GameObject.Find(arrayNum.ToString());
			UIWidget sprite = tile.GetComponentInChildren<UIWidget>();
			tile.GetComponent<Tile>().movableStatus = "blue";
			sprite.color = Color.blue;
		}
			

	}

	public void matrixColor(Vector2 mx,Color _c,string colorString)
    {
        if (checkMatrixColor(mx) != "grey")
        {
			int arrayNum = matrixToArray(mx);
			GameObject tile = GameObject.Find(arrayNum.ToString());
			UIWidget sprite = tile.GetComponentInChildren<UIWidget>();
			tile.GetComponent<Tile>().movableStatus = colorString;
			sprite.color = _c;
        }
    }

	/// <summary>
	/// Assumes every child has a Tile; allTileDefault is the only loop here that checks for null.
	/// </summary>
	public List<Vector2> getColoredTileList()
    {
		List<Vector2> _tileList = new List<Vector2>();

		for( int i = 0; i<transform.childCount; i++)
        {

			 Tile _tileChild = transform.GetChild(i).GetComponent<Tile>();

			if(_tileChild.movableStatus != "Default")
            {
				_tileList.Add(_tileChild._mx);
            }
        }

		

		return _tileList;
    }

	public string getColoredTile(Vector2 mx)
    {
		int arrayNum = matrixToArray(mx);

		GameObject tile = GameObject.Find(arrayNum.ToString());

		string _re = tile.GetComponent<Tile>().movableStatus;

		return _re;
    }

	public void allTileDefault()
    {
        for (int i = 0; i < transform.childCount; i++)
        {

			Tile _tileChild = transform.GetChild(i).GetComponent<Tile>();

            if (_tileChild != null)
            {
                if (_tileChild.movableStatus != "Default")
                {
					matrixColorDefault(_tileChild._mx);
				}
			}
        }
    }

	public void matrixColorRed(Vector2 mx)
	{
        if (checkMatrixColor(mx) != "grey")
        {
			int arrayNum = matrixToArray(mx);
			GameObject tile = GameObject.Find(arrayNum.ToString());
			UIWidget sprite = tile.GetComponentInChildren<UIWidget>();
			tile.GetComponent<Tile>().movableStatus = "red";
			sprite.color = Color.red;
        }


	}

	/// <summary>
	/// Sets grey unconditionally; only matrixColorDefault, defaultColor or matrixColor's callers
	/// can move a tile out of grey, since the other setters skip it.
	/// </summary>
	public void matrixColorGrey(Vector2 mx)
	{
		int arrayNum = matrixToArray(mx);
		GameObject tile = GameObject.Find(arrayNum.ToString());
		UIWidget sprite = tile.GetComponentInChildren<UIWidget>();
		tile.GetComponent<Tile>().movableStatus = "grey";
		sprite.color = Color.grey;

	}

	/// <summary>
	/// Tints the tile's "Cube" renderer rather than its UI sprite; Renderer.material gives that
	/// renderer its own material instance.
	/// </summary>
	public void matrixColorYellow(Vector2 mx)
	{
		int arrayNum = matrixToArray(mx);
		GameObject tile = GameObject.Find(arrayNum.ToString());
		Transform _tra = tile.transform.Find("Cube");
		
		_tra.GetComponent<Renderer>().material.color = new Color(229f/255f,192f/255f,138f/255f,1);
		tile.GetComponent<Tile>().movableStatus = "yellow";
	}
	

	/// <summary>
	/// Uses matrixScale.x on both axes: (1,1) gives (0.375, -0.5, 0).
	/// </summary>
	public Vector3 MatrixToPosition3(Vector2 mx)
	{
		return new Vector3(matrixScale.x * mx.x + (matrixScale.x )/2,(-1 * matrixScale.x * mx.y - (matrixScale.x )),0f);
	}

	/// <summary>
	/// Scales to a 640x1136 reference: on a 640x1136 screen, (-100, 200) gives (150, 200).
	/// </summary>
	public Vector2 getPosition2(Vector3 pos)
    {
		float resolutionX = 640/screenVector.x;
		float resolutionY = 1136/screenVector.y;

			int x2 = Mathf.FloorToInt (resolutionX * Mathf.Abs(pos.x) + 50f);
			int y2 = Mathf.FloorToInt (resolutionY * pos.y );

		return new Vector2(x2,y2);
	}

	/// <summary>
	/// Restores the cube tint, the white sprite and the "Default" status together, which undoes the
	/// grey lock.
	/// </summary>
	public void matrixColorDefault(Vector2 mx)
	{
        int arrayNum = matrixToArray(mx);
        GameObject tile = GameObject.Find(arrayNum.ToString());
		Transform _tra = tile.transform.Find("Cube");

		_tra.GetComponent<Renderer>().material.color = new Color(255f/255f, 160f/255f, 58.0f/255f);
		tile.GetComponentInChildren<UIWidget>().color = Color.white;
		tile.GetComponent<Tile>().movableStatus = "Default";
	}

	/// <summary>
	/// Returns "" when no object with the tile's number exists.
	/// </summary>
	public string checkMatrixColor(Vector2 mx)
	{
		int arrayNum = matrixToArray(mx);

		string _re = "";

		GameObject tile = GameObject.Find(arrayNum.ToString());

		if (tile != null)
		{
			_re = tile.GetComponent<Tile>().movableStatus;
		}

		return _re;
	}

	public void defaultColor(int baseNum,int moveNum)
    {
		int baseSearch = moveNum + baseNum;
		int  _returnNum = matrixArray[baseSearch - 1];
		GameObject tile = GameObject.Find(baseSearch.ToString());
		UIWidget sprite = tile.GetComponentInChildren<UIWidget>();
		tile.GetComponent<Tile>().movableStatus = "Default";
		sprite.color = Color.white;
    }

	public void checkDistance(Vector3 posA)
    {
    }

	/// <summary>
	/// The three switch methods write num at the 1-based tile number minus one, with no bounds
	/// check.
	/// </summary>
	public void arrayContainSwitch(int num,Vector2 mx)
    {
		int arrayNum = matrixToArray(mx);
		matrixArray[arrayNum - 1] = num;
    }


	public void arrayContainSwitch2(int num, Vector2 mx)
	{
		int arrayNum = matrixToArray(mx);
		wallArray[arrayNum - 1] = num;
	}

	public void arrayContainSwitch3(int num, Vector2 mx)
	{
		int arrayNum = matrixToArray(mx);
		appearArray[arrayNum - 1] = num;
	}

	/// <summary>
	/// Returns the 1-based tile number: (2,3) becomes 2 + 4*2 = 10.
	/// </summary>
	public int matrixToArray(Vector2 mx)
    {
        return  Mathf.FloorToInt (mx.x + MaxHorizontal * (mx.y-1));
    }

	public int matrixToArrayContain(Vector2 mx)
    {
		int reNum = Mathf.FloorToInt (mx.x + MaxHorizontal * (mx.y-1));
		return matrixArray[reNum - 1] ;

    }

	public int matrixToWallContain(Vector2 mx)
	{
		int reNum = Mathf.FloorToInt(mx.x + MaxHorizontal * (mx.y - 1));
		return wallArray[reNum - 1];

	}

	public int matrixToAppearContain(Vector2 mx)
	{
		int reNum = Mathf.FloorToInt(mx.x + MaxHorizontal * (mx.y - 1));
		return appearArray[reNum - 1];

	}

	/// <summary>
	/// The index test alone would accept (5,1), whose number 5 is at most 24, so the per-axis
	/// checks are what reject it.
	/// </summary>
	public bool checkArrayRange(Vector2 mx)
    {
		bool _returnBool;
		if(Mathf.FloorToInt (mx.x + MaxHorizontal * (mx.y-1))<= matrixArray.Length)
        {
			 _returnBool = true;
        }
		else
        {
			 _returnBool = false;
        }

        if (mx.x > MaxHorizontal)
        {
			_returnBool = false;
        }
        if (mx.x <1)
        {
			_returnBool = false;
        }
        if (mx.y > MaxVertical)
        {
			_returnBool = false;
        }
        if (mx.y <1)
        {
			_returnBool = false;
        }

		return _returnBool;
    }

	/// <summary>
	/// Cell (1,1) maps to (-0.375, 0.5625, 0); each column adds 0.25 and each row subtracts 0.375.
	/// </summary>
	public Vector3 MatrixToPosition(Vector2 mx)
	{
		return new Vector3(-0.375f + (matrixScale.x ) * (mx.x -  1),0.5625f - (matrixScale.y ) *(mx.y - 1),0f);
	}

	/// <summary>
	/// Inverse of the makeTiles layout: (-0.375, 0.4625) gives x = floor(0.125/0.25)+1 = 1 and y =
	/// -floor(-0.1875/0.375) = 1.
	/// </summary>
	public Vector2 PositionToMatrix(Vector3 pos)
	{
        Vector2 mxBuffa = new Vector2(
			Mathf.FloorToInt((pos.x - _buffa.x ) / matrixScale.x),
			-Mathf.FloorToInt((pos.y - _buffa.y ) / matrixScale.y));
			mxBuffa.x ++;

		return mxBuffa;
	}


	//the primitive getPosition
	public Vector2 getPosition(Vector3 pos)
	{
		// With a 640x1136 screen, (100, -300) gives x = 100 and y = floor(300 - 1136) + 568 =
		// -268.
		float resolutionX = 640/screenVector.x;
		float resolutionY = 1136/screenVector.y;

		int x2 = Mathf.FloorToInt (resolutionX * Mathf.Abs(pos.x));
		int y2 = Mathf.FloorToInt (resolutionY * Mathf.Abs(pos.y) - 1136);
		y2 += 568; 

		return new Vector2(x2,y2);
	}

    public Vector3 MatrixToPosition2(Vector2 mx)
    {
		int offsetY = _gameManager.pawnOffsetY;
		// FloorToInt turns the scale into a whole number, and the halving below uses integer
		// division.
		int tileWidth = Mathf.FloorToInt(matrixScale.x);
		return new Vector3(tileWidth * (mx.x - 1) + tileWidth/2,offsetY + -tileWidth * (mx.y - 1) - tileWidth/2  ,0f);
	}

    /// <summary>
    /// Maps to a 640x960 reference with a 95-unit margin. On a 640x960 screen, (95.3, 865) gives x2
    /// = 95.3, which becomes column 2, and y2 = 95, which becomes row 1.
    /// </summary>
    public Vector2 PositionToMatrix2(Vector2 pos)
    {

		float resolutionX = screenVector.x / 640;
		float resolutionY = screenVector.y / 960;

		float _screenX = 640/screenVector.x;
		float _screenY = 960/screenVector.y;

		float x2 = Mathf.Abs(_screenX * pos.x);
		float y2 = Mathf.FloorToInt(Mathf.Abs(_screenY * pos.y - 960));

		return new Vector2 (Mathf.FloorToInt ((x2 - 95f)/matrixScale.x ) + 1,1 + Mathf.FloorToInt ((y2 - 95f)/matrixScale.x));
    }

	/// <summary>
	/// Uses matrixScale.x for both axes: (0.3, -0.3) gives x = 2 and y = 2, so it reads
	/// matrixArray[5].
	/// </summary>
	public int getNowMatrixTile(Vector3 pos)
    {
		int x = Mathf.FloorToInt(pos.x / matrixScale.x) + 1;
		int y = -Mathf.FloorToInt(pos.y / matrixScale.x);
		int xy = x + (y - 1) * MaxHorizontal;
		return matrixArray[xy -1];
	}

	public int getMatrixTileAvaiable(Vector2 mx)
    {
		int xy = Mathf.FloorToInt(mx.x + (mx.y - 1) * MaxHorizontal);
		return matrixArray[xy - 1];
	}


	/// <summary>
	/// Each cell goes through matrixColorRed, so grey cells stay grey.
	/// </summary>
	public void highlightTiles(List<Vector2> _list)
    {
        for (int i = 0; i < _list.Count; i++)
		{
			matrixColorRed(_list[i]);
		}
    }
	
	// Update is called once per frame
	void Update ()
	{
	}
}
