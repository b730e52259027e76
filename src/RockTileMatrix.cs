/*
 * Builds and runs the board grid. At Start it reads the room size from RockManager and chooses the
 * column and row counts. It then allocates the occupancy array and the zeroed risk and attackable
 * lists, and creates one Tile child per cell, named by its 1-based flat number and given a random
 * model, depth, scale and flip. Cells are addressed two ways: a 1-based (x, y) matrix coordinate
 * and the flat number x + MaxHorizontal*(y-1). Most methods convert between these and local
 * positions before reading matrixArray or finding the tile GameObject by name. Color state lives
 * in each Tile's movableStatus string, and move highlights are pooled objects moved between a
 * stock transform and a container transform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RockTileMatrix : MonoBehaviour
{
    /// <summary>
    /// Room size code read from the game manager; 0 is treated as 6, and only 3 to 7 pick a grid
    /// shape in InitializeTile.
    /// </summary>
    public int roomWidths = 0;

    /// <summary>
    /// Width and height of one cell in local units, set to 0.25 by 0.375 in InitializeTile and
    /// shared by the matrix and position conversions.
    /// </summary>
    public Vector2 matrixScale;

    /// <summary>
    /// Column count; also the row stride in every flat-number formula.
    /// </summary>
    public int MaxHorizontal;

    /// <summary>
    /// Row count of the board.
    /// </summary>
    public int MaxVertical;

    /// <summary>
    /// Current 1-based column while makeTiles lays out tiles; wraps back to 1 after MaxHorizontal.
    /// </summary>
    private int verticalNumber;

    /// <summary>
    /// Current 1-based row in makeTiles, advanced each time the column wraps.
    /// </summary>
    private int horizontalNumber;

    /// <summary>
    /// Prefab instantiated once per cell; it must carry a Tile component, which makeTiles fills in.
    /// </summary>
    public GameObject _tilePrefab;

    public GameObject _newTilePrefab;

    private GameObject _matrixTile;

    /// <summary>
    /// Screen size captured at Start, used to scale into fixed reference sizes in getPosition,
    /// getPosition2 and PositionToMatrix2.
    /// </summary>
    public Vector2 screenVector;

    private RockManager _gameManager;

    public int nearLimit;

    private Vector3 basePos;

    private int Xbuffa;

    private int Ybuffa;

    /// <summary>
    /// Local offset of the grid's top-left corner; makeTiles sets it to (-0.5, 0.75) before calling
    /// PositionToMatrix, which subtracts it.
    /// </summary>
    public Vector3 _buffa;

    /// <summary>
    /// Tile model prefabs; makeTiles reads a shuffled order of them at positions 1 to
    /// MaxHorizontal*MaxVertical, so it needs more entries than there are cells.
    /// </summary>
    public GameObject[] tilePrefabsArray;

    private Common _common;

    /// <summary>
    /// Occupancy per cell, indexed by flat number minus 1; 0 reads as free everywhere, and
    /// arrayContainSwitch writes other values.
    /// </summary>
    [SerializeField]
    private int[] matrixArray;

    /// <summary>
    /// Accumulated damage per cell, indexed by zero-based flat index, one entry per cell.
    /// </summary>
    [SerializeField]
    private List<int> riskMapDamageList;

    /// <summary>
    /// Accumulated attackable value per cell, indexed like riskMapDamageList.
    /// </summary>
    [SerializeField]
    private List<int> attackableMapList;

    /// <summary>
    /// Candidate centre points for a 2x2 piece; makeTiles fills it and compare2xCenterPosition
    /// searches it.
    /// </summary>
    [SerializeField]
    private List<Vector3> is2xCenterList;

    /// <summary>
    /// 1-based index of the last matched 2x2 centre; get2xMatrixList and get2xMatrixList2 derive
    /// the covered cells from it.
    /// </summary>
    private int is2xCenterNumber;

    private EvaluationMap _evalMap;

    /// <summary>
    /// Pool of inactive highlight objects; each setHighlight call takes its first child.
    /// </summary>
    private Transform _highLightStock;

    /// <summary>
    /// Parent of the highlights being shown; the remove methods move children back to the stock.
    /// </summary>
    private Transform _highLightContainer;

    /// <summary>
    /// Cells added by setHighlight since the last removal; setHighlightWithPawn does not add to it.
    /// </summary>
    private List<Vector2> highlightList;

    /// <summary>
    /// Order matters: the game manager and Common must be found before InitializeTile and makeTiles
    /// use them, and the tiles are built before evaluationMap's generateMaps runs.
    /// </summary>
    private void Start()
	{
		screenVector = new Vector2(Screen.width, Screen.height);
		_gameManager = GameObject.Find("GameManager").GetComponent<RockManager>();
		_common = GameObject.Find("Common").GetComponent<Common>();
		InitializeTile();
		makeTiles();
		_evalMap = GameObject.Find("evaluationMap").GetComponent<EvaluationMap>();
		_evalMap.generateMaps();
		_highLightStock = GameObject.Find("highLightStock").transform;
		_highLightContainer = GameObject.Find("highLightContainer").transform;
		highlightList = new List<Vector2>();
	}

    /// <summary>
    /// Sizes the board from the room code and resets the layout counters and per-cell maps; code 6
    /// gives 4 columns by 4 rows and a 16-entry matrixArray. A code outside 3 to 7 leaves the
    /// earlier shape and array in place.
    /// </summary>
    private void InitializeTile()
	{

        roomWidths = _gameManager.GetTileBlocks();

        print("roomWidths " + roomWidths);

        // A zero room code falls back to the 4x4 layout.
        if (roomWidths == 0)
        {
            roomWidths = 6;
        }

        print("roomWidths " + roomWidths);

        matrixScale.x = 0.25f;
        matrixScale.y = 0.375f;


		if (roomWidths == 3)
        {
            MaxHorizontal = 3;
            MaxVertical = 3;
            matrixArray = new int[9];
        }
		if (roomWidths == 4)
        {
            MaxHorizontal = 3;
            MaxVertical = 4;
            matrixArray = new int[12];
        }

		if (roomWidths == 5)
        {
            MaxHorizontal = 3;
            MaxVertical = 5;
            matrixArray = new int[15];
        }

		if (roomWidths == 6 )
        {
            MaxHorizontal = 4;
			MaxVertical = 4;
			matrixArray = new int[16];
        }
		if (roomWidths == 7)
        {
            MaxHorizontal = 4;
            MaxVertical = 5;
            matrixArray = new int[20];
        }

		// nearLimit is set to the row count.
		nearLimit = MaxVertical;
		verticalNumber = 1;
		horizontalNumber = 1;
		// The risk and attackable lists are rebuilt only after the shape is known, each holding
		// MaxHorizontal*MaxVertical zeros.
		riskMapInitialize();
		attackableMapInitialize();
	}

    /// <summary>
    /// Replaces the list object, so a list handed out earlier by getRiskMapList keeps its old
    /// values.
    /// </summary>
    public void riskMapInitialize()
	{
		riskMapDamageList = new List<int>();
		for (int i = 1; i <= MaxHorizontal * MaxVertical; i++)
		{
			riskMapDamageList.Add(0);
		}
	}

    /// <summary>
    /// Returns the live list rather than a copy; changes made by the caller show up here.
    /// </summary>
    public List<int> getRiskMapList()
	{
		return riskMapDamageList;
	}

    public void attackableMapInitialize()
	{
		attackableMapList = new List<int>();
		for (int i = 1; i <= MaxHorizontal * MaxVertical; i++)
		{
			attackableMapList.Add(0);
		}
	}

    /// <summary>
    /// Adds _damage to the cell at zero-based index arrayInt, so repeated writes accumulate: 2 then
    /// 3 gives 5.
    /// </summary>
    public void riskMapWrite(int arrayInt, int _damage)
	{
		riskMapDamageList[arrayInt] = riskMapDamageList[arrayInt] + _damage;
		arrayToMatrix(arrayInt);
	}

    /// <summary>
    /// Adds to the attackable value at zero-based index arrayInt; writes accumulate the same way as
    /// the risk map.
    /// </summary>
    public void attackableMapWrite(int arrayInt, int _damage)
	{
		attackableMapList[arrayInt] = attackableMapList[arrayInt] + _damage;
		arrayToMatrix(arrayInt);
	}

    /// <summary>
    /// Zero-based index; a value outside the list throws ArgumentOutOfRangeException.
    /// </summary>
    public int getRiskMapNum(int arrayInt)
	{
		return riskMapDamageList[arrayInt];
	}

    public int getAttackableMapNum(int arrayInt)
	{
		return attackableMapList[arrayInt];
	}

    /// <summary>
    /// Creates one tile per cell in row-major order and names each by its 1-based flat number, so
    /// other methods can find it with GameObject.Find. Random choices include a shuffled prefab
    /// order, up to two cells raised in z, up to two with a shallower model depth, a small downward
    /// jitter in y and a possible vertical flip.
    /// </summary>
    private void makeTiles()
	{
		// The centre list starts empty each time the tiles are rebuilt.
		is2xCenterList = new List<Vector3>();
		for (int c = 1; c <= (MaxHorizontal - 1) * (MaxVertical - 1); c++)
		{
			is2xCenterList.Add(MatrixToPositionIs2x(arrayToMatrix2x(c)));
		}
		UnityEngine.Random.Range(0, tilePrefabsArray.Length);
		List<int> prefabOrder = new List<int>();
		for (int i = 0; i < tilePrefabsArray.Length; i++)
		{
			prefabOrder.Add(i);
		}

		_common.reshuffleList(prefabOrder);

		// Depth offsets start at 0; the first 0 to 2 slots get 0.02, 0.03 or 0.04. The list is
		// shuffled afterwards, so the raised tiles fall on random cells.
		List<float> depthOffsets = new List<float>();
		for (int j = 0; j < MaxHorizontal * MaxVertical; j++)
		{
			depthOffsets.Add(0f);
		}

		int changedCount = UnityEngine.Random.Range(0, 3);
		for (int k = 0; k < changedCount; k++)
		{
			int offset = UnityEngine.Random.Range(2, 5);
			depthOffsets[k] = offset * 0.01f;
		}

		// The default model depth scale is -0.14; the first 0 to 2 slots get a value between -0.12
		// and -0.07. This list is not shuffled, so those are the first cells laid out.
		List<float> scaleDepths = new List<float>();
		for (int l = 0; l < MaxHorizontal * MaxVertical; l++)
		{
			scaleDepths.Add(-0.14f);
		}

		changedCount = UnityEngine.Random.Range(0, 3);
		for (int m = 0; m < changedCount; m++)
		{
			UnityEngine.Random.Range(2, 5);
			scaleDepths[m] = UnityEngine.Random.Range(-0.12f, -0.07f);
		}

		_common.reshuffleList(depthOffsets);
		for (int n = 1; n <= MaxHorizontal * MaxVertical; n++)
		{
			// Wraps to the next row after MaxHorizontal columns; on a 4-wide board n = 5 becomes
			// column 1, row 2.
			if (verticalNumber >= MaxHorizontal + 1)
			{
				verticalNumber = 1;
				horizontalNumber++;
			}

			GameObject tileObject = Instantiate(_tilePrefab);
			tileObject.transform.parent = transform;
			UnityEngine.Random.Range(0.4f, 0.45f);
			Vector3 position = new Vector3(0.005f, 0f, -1.35f);
			GameObject tileModel = _common.InstantObject(tilePrefabsArray[prefabOrder[n]], tileObject.transform, position);
			tileModel.name="tile";
			Vector3 tileSize = new Vector3(0.25f, 0.375f, 0.100f);
			float scaleFactor = UnityEngine.Random.Range(1f, 1.2f);
			Vector3 modelScale = new Vector3(0.13f * scaleFactor, 0.19f * scaleFactor, 0.14f * scaleFactor);

			// This is the scale that gets applied: x is -0.125, which mirrors the model, y is
			// 0.19, and z comes from the per-cell depth list.
			modelScale = new Vector3(-0.125f, 0.19f, scaleDepths[n - 1]);
			_buffa = new Vector3(-0.5f, 0.75f, 0f);
			// Cell centre in local space: column c gives x = (c-1)*0.25 + 0.125 - 0.5, and row r
			// gives y = 0.75 - ((r-1)*0.375 + 0.1875) minus up to 0.02 of jitter. For cell (1,1)
			// that is (-0.375, 0.5625), which matches MatrixToPosition.
			position = new Vector3((verticalNumber - 1) * tileSize.x + tileSize.x / 2f + _buffa.x, 0f - ((horizontalNumber - 1) * tileSize.y + tileSize.y / 2f) + _buffa.y + UnityEngine.Random.Range(-0.02f, -0f), 0.4f + depthOffsets[n - 1]);
			tileObject.transform.localPosition = position;
			// Values 1 and 2 negate the model's y scale and 0 and 3 keep it, so about half the
			// tiles end up flipped.
			int flip = UnityEngine.Random.Range(0, 4);
			if (flip == 0)
			{
				modelScale = new Vector3(modelScale.x, modelScale.y, modelScale.z);
			}
			else if (flip == 1)
			{
				modelScale = new Vector3(modelScale.x, 0f - modelScale.y, modelScale.z);
			}
			else if (flip == 2)
			{
				modelScale = new Vector3(modelScale.x, 0f - modelScale.y, modelScale.z);
			}
			else if (flip == 3)
			{
				modelScale = new Vector3(modelScale.x, modelScale.y, modelScale.z);
			}

			tileModel.transform.localScale = modelScale;
			tileObject.name = n.ToString();
			// The matrix coordinate is derived back from the position. For (1,1), x gives
			// floor(0.125/0.25)+1 = 1 and y gives -floor(about -0.5/1) = 1, so the jitter and z
			// offsets don't move a tile into another cell.
			Vector2 tileMatrix = PositionToMatrix(tileObject.transform.localPosition);
			Tile tile = tileObject.GetComponent<Tile>();
			tile._mx = tileMatrix;
			// "Default" is the uncolored status that getColoredTileList and allTileDefault test
			// against.
			tile.movableStatus = "Default";
			tile.defaultPosition = position;
			verticalNumber++;
		}
	}

    /// <summary>
    /// Returns the closest centre within 0.2 units of pos and records its 1-based index. If none is
    /// that close, it returns zero and leaves is2xCenterNumber as it was. A closestDistance of 0
    /// stands for "nothing found yet".
    /// </summary>
    public Vector3 compare2xCenterPosition(Vector3 pos)
	{
		Vector3 result = new Vector3(0f, 0f, 0f);
		float closestDistance = 0f;
		for (int i = 0; i < is2xCenterList.Count; i++)
		{
			float distance = Vector3.Distance(pos, is2xCenterList[i]);
			if (distance < 0.2f)
			{
				if (closestDistance != 0f)
				{
					if (distance < closestDistance)
					{
						result = is2xCenterList[i];
						closestDistance = distance;
						is2xCenterNumber = i + 1;
					}
					continue;
				}

				result = is2xCenterList[i];
				closestDistance = distance;
				is2xCenterNumber = i + 1;
			}
		}

		print("is2xCenterNumber ---- " + is2xCenterNumber);
		return result;
	}

    /// <summary>
    /// Walks the four cells from get2xMatrixList in order. A free cell sets the result true and an
    /// occupied cell returns false. A cell off the board stops the walk with the result of the
    /// cells before it, which is false if it is the first.
    /// </summary>
    public bool is2xAroundContainCheck()
	{
		List<int> list = get2xMatrixList();
		bool isFree = false;
		for (int i = 0; i < list.Count; i++)
		{
			Vector2 cellMx = arrayToMatrix(list[i]);
			print("2xMx " + cellMx);
			if (!checkMoveAvaiable3(cellMx))
			{
				break;
			}

			if (matrixToArrayContain(cellMx) == 0)
			{
				isFree = true;
				continue;
			}

			isFree = false;
			break;
		}

		return isFree;
	}

    /// <summary>
    /// Marks all four cells of the current 2x2 block as occupied by writing 1 into matrixArray.
    /// </summary>
    public void is2xAroundContainSwitch()
	{
		List<int> list = get2xMatrixList();
		for (int i = 0; i < list.Count; i++)
		{
			Vector2 mx = arrayToMatrix(list[i]);
			arrayContainSwitch(1, mx);
		}
	}

    public int getIs2xCenterNumber()
	{
		return is2xCenterNumber;
	}

    /// <summary>
    /// Maps the 1-based centre number to four indices with three centres per row; adding the row
    /// count skips one index per row. Number 4 gives row 1, base 5, and the list 4, 5, 8, 9, where
    /// the +3 and +4 steps use a four-column stride.
    /// </summary>
    public List<int> get2xMatrixList()
	{
		int row = (is2xCenterNumber - 1) / 3;
		int arrayInt = is2xCenterNumber + row;
		List<int> list = new List<int>();
		print("is2xCenterNumber " + is2xCenterNumber);
		print("row " + row);
		print("_arrayInt " + arrayInt);
		list.Add(arrayInt - 1);
		list.Add(arrayInt);
		list.Add(arrayInt + 3);
		list.Add(arrayInt + 4);
		return list;
	}

    /// <summary>
    /// Same four indices as get2xMatrixList, each converted through arrayToMatrix into matrix
    /// coordinates.
    /// </summary>
    public List<Vector2> get2xMatrixList2()
	{
		int row = (is2xCenterNumber - 1) / 3;
		int arrayInt = is2xCenterNumber + row;
		List<Vector2> list = new List<Vector2>();
		list.Add(arrayToMatrix(arrayInt - 1));
		list.Add(arrayToMatrix(arrayInt));
		list.Add(arrayToMatrix(arrayInt + 3));
		list.Add(arrayToMatrix(arrayInt + 4));
		return list;
	}

    /// <summary>
    /// Four cells of a 2x2 block whose top-right cell is mx, row by row; (3,2) gives (2,2), (3,2),
    /// (2,3), (3,3).
    /// </summary>
    public List<Vector2> mxTo2xMx(Vector2 mx)
	{
		List<Vector2> list = new List<Vector2>();
		list.Add(new Vector2(mx.x - 1f, mx.y));
		list.Add(new Vector2(mx.x, mx.y));
		list.Add(new Vector2(mx.x - 1f, mx.y + 1f));
		list.Add(new Vector2(mx.x, mx.y + 1f));
		return list;
	}

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the old tiles still exist, and still answer
    /// GameObject.Find by name, while the new ones are created with the same names.
    /// </summary>
    public void resetTile()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Destroy(transform.GetChild(i).gameObject);
		}

		InitializeTile();
		makeTiles();
	}

    /// <summary>
    /// Treats num as a zero-based flat index. With 4 columns, 5 becomes (2, 2), the inverse of
    /// matrixToArray minus one.
    /// </summary>
    public Vector2 arrayToMatrix(int num)
	{
		return new Vector2(Mathf.FloorToInt(num % MaxHorizontal) + 1f, Mathf.FloorToInt(num / MaxHorizontal) + 1f);
	}

    /// <summary>
    /// Takes a 1-based index into a grid one column narrower, as used for 2x2 positions; with 4
    /// columns, 4 becomes (1, 2).
    /// </summary>
    public Vector2 arrayToMatrix2x(int num)
	{
		return new Vector2(Mathf.FloorToInt((num - 1) % (MaxHorizontal - 1)) + 1f, Mathf.FloorToInt((num - 1) / (MaxHorizontal - 1)) + 1f);
	}

    /// <summary>
    /// Collects free cells that pass the edge test below and returns them in random order; the list
    /// is empty when no cell qualifies.
    /// </summary>
    public List<Vector2> makeSafeList3()
	{
		List<Vector2> list = new List<Vector2>();
		for (int i = 0; i < matrixArray.Length; i++)
		{
			Vector2 cellMx = arrayToMatrix(i);
			if (matrixToArrayContain(cellMx) == 0 && (cellMx.x == 1f || cellMx.y == 1f || cellMx.x == MaxHorizontal || cellMx.y == MaxVertical))
			{
				list.Add(cellMx);
			}
		}

		reshuffleVector2(list);
		return list;
	}

    /// <summary>
    /// Free cells in row _targetLine, shuffled; a row outside the board yields an empty list.
    /// </summary>
    public List<Vector2> makeSafeList4(int _targetLine)
	{
		List<Vector2> list = new List<Vector2>();
		for (int i = 0; i < matrixArray.Length; i++)
		{
			Vector2 cellMx = arrayToMatrix(i);
			if (matrixToArrayContain(cellMx) == 0 && cellMx.y == _targetLine)
			{
				list.Add(cellMx);
			}
		}

		reshuffleVector2(list);
		return list;
	}

    /// <summary>
    /// In-place Fisher–Yates shuffle: position i swaps with a random index from i to the end, since
    /// the integer Random.Range excludes its upper bound.
    /// </summary>
    private void reshuffleVector2(List<Vector2> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			Vector2 temp = list[i];
			int index = UnityEngine.Random.Range(i, list.Count);
			list[i] = list[index];
			list[index] = temp;
		}
	}

    public void tileDefault(Vector2 mx)
	{
		matrixToArray(mx);
	}

    /// <summary>
    /// Finds the tile by its flat-number name; a cell with no tile gives a null from Find and so
    /// throws.
    /// </summary>
    public string getTileType(Vector2 mx)
	{
		return GameObject.Find(matrixToArray(mx).ToString()).GetComponent<Tile>().tileType;
	}

    /// <summary>
    /// True only for coordinates from 1 to MaxHorizontal and 1 to MaxVertical; fractions are
    /// compared as they are, so x = 4.5 fails on a four-wide board.
    /// </summary>
    public bool floorLimitCheck(Vector2 mx)
	{
		bool result = false;
		if (mx.x > 0f && mx.y > 0f && mx.x <= MaxHorizontal && mx.y <= MaxVertical)
		{
			result = true;
		}

		return result;
	}

    /// <summary>
    /// Returns -1 for off-board cells and the occupancy value otherwise, so callers can tell
    /// off-board apart from free (0).
    /// </summary>
    public int checkMoveAvaiable4(Vector2 mx)
	{
		int result = -1;
		if (floorLimitCheck(mx))
		{
			result = matrixToArrayContain(mx);
		}

		return result;
	}

    /// <summary>
    /// Gives the same result as floorLimitCheck for any input.
    /// </summary>
    public bool checkMoveAvaiable3(Vector2 mx)
	{
		bool result = false;
		if (floorLimitCheck(mx))
		{
			if (mx.x <= 0f || mx.x > MaxHorizontal || mx.y <= 0f || mx.y > MaxVertical)
			{
				result = false;
			}
			else
			{
				result = true;
			}
		}
		else
		{
			result = false;
		}

		return result;
	}

    /// <summary>
    /// baseNum + moveNum is a 1-based flat number; base 6 with move 4 reads matrixArray[9], the
    /// cell one row down on a four-wide board. A sum beyond the array throws
    /// IndexOutOfRangeException.
    /// </summary>
    public int checkMoveAvaiable(int baseNum, int moveNum)
	{
		int arrayNum = baseNum + moveNum;
		return matrixArray[arrayNum - 1];
	}

    /// <summary>
    /// Bounds test with exclusive upper limits; for whole-number coordinates it matches
    /// floorLimitCheck.
    /// </summary>
    public bool checkMoveAvaiable2(Vector2 mx)
	{
		bool result = false;
		if (mx.x <= 0f || mx.x >= MaxHorizontal + 1 || mx.y <= 0f || mx.y >= MaxVertical + 1)
		{
			result = false;
		}
		else
		{
			result = true;
		}

		return result;
	}

    public bool checkTargetSearch(Vector2 mx)
	{
		bool result = false;
		if (mx.x <= 0f || mx.x >= MaxHorizontal + 1 || mx.y <= 0f || mx.y >= MaxVertical + 1)
		{
			result = false;
		}
		else
		{
			result = true;
		}

		return result;
	}

    /// <summary>
    /// Colors the tile with flat number baseNum + moveNum blue through its NGUI UIWidget and sets
    /// its status to blue. The array read before it throws when the number is past the board.
    /// </summary>
    public void moveAvaiableColor(int baseNum, int moveNum)
	{
		int arrayNum = baseNum + moveNum;
		_ = matrixArray[arrayNum - 1];
		GameObject tileObject = GameObject.Find(arrayNum.ToString());
		UIWidget widget = tileObject.GetComponentInChildren<UIWidget>();
		tileObject.GetComponent<Tile>().movableStatus = "blue";
		widget.color = Color.blue;
	}

    /// <summary>
    /// Grey tiles are skipped here, in matrixColor and in matrixColorRed, so grey stays until
    /// matrixColorDefault or defaultColor resets the status.
    /// </summary>
    public void matrixColorBlue(Vector2 mx)
	{
		if (checkMatrixColor(mx) != "grey")
		{
			int arrayNum = matrixToArray(mx);
			GameObject tileObject = GameObject.Find(arrayNum.ToString());
			UIWidget widget = tileObject.GetComponentInChildren<UIWidget>();
			tileObject.GetComponent<Tile>().movableStatus = "blue";
			widget.color = Color.blue;
		}
	}

    /// <summary>
    /// Sets any widget color together with a caller-chosen status string, which getColoredTileList
    /// and getColoredTile later report.
    /// </summary>
    public void matrixColor(Vector2 mx, Color _c, string colorString)
	{
		if (checkMatrixColor(mx) != "grey")
		{
			int arrayNum = matrixToArray(mx);
			GameObject tileObject = GameObject.Find(arrayNum.ToString());
			UIWidget widget = tileObject.GetComponentInChildren<UIWidget>();
			tileObject.GetComponent<Tile>().movableStatus = colorString;
			widget.color = _c;
		}
	}

    /// <summary>
    /// Returns the matrix coordinates of every child whose status isn't Default, in child order;
    /// every child must have a Tile component.
    /// </summary>
    public List<Vector2> getColoredTileList()
	{
		List<Vector2> list = new List<Vector2>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Tile tile = transform.GetChild(i).GetComponent<Tile>();
			if (tile.movableStatus != "Default")
			{
				list.Add(tile._mx);
			}
		}

		return list;
	}

    public string getColoredTile(Vector2 mx)
	{
		return GameObject.Find(matrixToArray(mx).ToString()).GetComponent<Tile>().movableStatus;
	}

    /// <summary>
    /// Resets the status only; matrixColorDefault doesn't change any widget or material color.
    /// </summary>
    public void allTileDefault()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Tile tile = transform.GetChild(i).GetComponent<Tile>();
			if (tile != null && tile.movableStatus != "Default")
			{
				matrixColorDefault(tile._mx);
			}
		}
	}

    public void matrixColorRed(Vector2 mx)
	{
		if (checkMatrixColor(mx) != "grey")
		{
			int arrayNum = matrixToArray(mx);
			GameObject tileObject = GameObject.Find(arrayNum.ToString());
			UIWidget widget = tileObject.GetComponentInChildren<UIWidget>();
			tileObject.GetComponent<Tile>().movableStatus = "red";
			widget.color = Color.red;
		}
	}

    /// <summary>
    /// Tints the model's material by damage at 0.3 alpha: 5 and up red, 4 orange, 2 to 3 yellow, 1
    /// yellow-green, and 0 or below opaque black. There is no grey check, so the status becomes red
    /// on any tile. Reading Renderer.material gives the renderer its own material instance.
    /// </summary>
    public void matrixColorRed2(Vector2 mx, int _damage)
	{
		int arrayNum = matrixToArray(mx);
		GameObject tileObject = GameObject.Find(arrayNum.ToString());
		Renderer tileRenderer = tileObject.transform.Find("tile").GetComponent<Renderer>();
		print("### mx " + mx + "    _damage " + _damage);
		if (_damage >= 5)
		{
			tileRenderer.material.color = new Color(1f, 0f, 0f, 0.3f);
		}
		else if (_damage >= 4)
		{
			tileRenderer.material.color = new Color(1f, 0.39215687f, 0f, 0.3f);
		}
		else if (_damage >= 2)
		{
			tileRenderer.material.color = new Color(1f, 0.9019608f, 0f, 0.3f);
		}
		else if (_damage >= 1)
		{
			tileRenderer.material.color = new Color(0.49019608f, 1f, 0f, 0.3f);
		}
		else
		{
			tileRenderer.material.color = new Color(0f, 0f, 0f, 1f);
		}

		tileObject.GetComponent<Tile>().movableStatus = "red";
	}

    /// <summary>
    /// Grey blocks later recoloring by matrixColorBlue, matrixColor and matrixColorRed.
    /// </summary>
    public void matrixColorGrey(Vector2 mx)
	{
		int arrayNum = matrixToArray(mx);
		GameObject tileObject = GameObject.Find(arrayNum.ToString());
		UIWidget widget = tileObject.GetComponentInChildren<UIWidget>();
		tileObject.GetComponent<Tile>().movableStatus = "grey";
		widget.color = Color.grey;
	}

    /// <summary>
    /// Sets the model material to white and the status to yellow, without the grey check.
    /// </summary>
    public void matrixColorYellow(Vector2 mx)
	{
		GameObject tileObject = GameObject.Find(matrixToArray(mx).ToString());
		tileObject.transform.Find("tile").GetComponent<Renderer>().material.color = Color.white;
		tileObject.GetComponent<Tile>().movableStatus = "yellow";
	}

    /// <summary>
    /// Uses matrixScale.x for both axes; (1,1) gives (0.375, -0.5, 0).
    /// </summary>
    public Vector3 MatrixToPosition3(Vector2 mx)
	{
		return new Vector3(matrixScale.x * mx.x + matrixScale.x / 2f, (0f - matrixScale.x) * mx.y - matrixScale.x, 0f);
	}

    /// <summary>
    /// Scales to a 640 by 1136 reference screen; x is made positive and shifted by 50, and y is
    /// only scaled. On a 1280-wide screen, x = 200 gives floor(100 + 50) = 150.
    /// </summary>
    public Vector2 getPosition2(Vector3 pos)
	{
		float scaleX = 640f / screenVector.x;
		float scaleY = 1136f / screenVector.y;
		int screenX = Mathf.FloorToInt(Mathf.Abs(scaleX * pos.x) + 50f);
		int screenY = Mathf.FloorToInt(scaleY * pos.y);
		return new Vector2(screenX, screenY);
	}

    public void matrixColorDefault(Vector2 mx)
	{
		int arrayNum = matrixToArray(mx);
		Tile tile = GameObject.Find(arrayNum.ToString()).GetComponent<Tile>();
        tile.gameObject.transform.Find("tile").GetComponent<Renderer>();

		tile.movableStatus = "Default";

	}

    /// <summary>
    /// Returns an empty string when no tile has that name.
    /// </summary>
    public string checkMatrixColor(Vector2 mx)
	{
		int arrayNum = matrixToArray(mx);
		string result = "";
		GameObject tileObject = GameObject.Find(arrayNum.ToString());
		if (tileObject != null)
		{
			result = tileObject.GetComponent<Tile>().movableStatus;
		}

		return result;
	}

	/// <summary>
	/// Returns the live list, which the remove methods replace with a new empty list.
	/// </summary>
	public List<Vector2> getHighlightList()
	{
		return highlightList;
	}

	/// <summary>
	/// Takes the first pooled highlight, so the stock must hold at least one child. It places the
	/// highlight at the cell centre slightly forward (z -0.05) and shows it after 0.03 s times
	/// _count, so several highlights appear one after another.
	/// </summary>
	public void setHighlight(Vector2 mx, int _count)
	{
		Transform child = _highLightStock.GetChild(0);
		child.parent = _highLightContainer;
		Vector3 highlightPosition = MatrixToPosition(mx);
		highlightPosition.z = -0.05f;
		child.localPosition = highlightPosition;
		child.rotation = new Quaternion(0f, 0f, 0f, 0f);
		highlightList.Add(mx);
		StartCoroutine(WaitAndHighLight(0.03f * _count, child));
	}

	/// <summary>
	/// Works like setHighlight but at z -0.037. It ties the highlight to a pawn for the remove
	/// methods and doesn't record the cell in highlightList.
	/// </summary>
	public void setHighlightWithPawn(PawnController _p, Vector2 mx, int _count)
	{
		Transform child = _highLightStock.GetChild(0);
		child.parent = _highLightContainer;
		Vector3 highlightPosition = MatrixToPosition(mx);
		highlightPosition.z = -0.037f;
		child.localPosition = highlightPosition;
		child.rotation = new Quaternion(0f, 0f, 0f, 0f);
		child.GetComponent<HighLightAnimation>().targetPawn = _p;
		StartCoroutine(WaitAndHighLight(0.03f * _count, child));
	}

	/// <summary>
	/// Activates the highlight and its children once the delay has passed.
	/// </summary>
	private IEnumerator WaitAndHighLight(float time, Transform _moveHighLight)
	{
		yield return new WaitForSeconds(time);
		_moveHighLight.gameObject.SetActiveRecursively(true);
	}

	public void removeHighlightByList(List<PawnController> _list)
	{
		int childCount = _highLightContainer.childCount;
		for (int i = childCount - 1; i >= 0; i--)
		{
			Transform child = _highLightContainer.GetChild(i);
			HighLightAnimation highlight = child.GetComponent<HighLightAnimation>();
			if (!_list.Contains(highlight.targetPawn))
			{
				child.parent = _highLightStock;
				child.localPosition = new Vector3(0f, 0f, 0f);
				child.gameObject.SetActiveRecursively(false);
			}
		}

		// The cell list is emptied whichever highlights stayed.
		highlightList = new List<Vector2>();
	}

	/// <summary>
	/// Walks the container from the last child down, so moving a child to the stock doesn't shift
	/// the indices still to visit. Highlights whose pawn is isPreDamage stay; every child needs a
	/// HighLightAnimation with a target pawn.
	/// </summary>
	public void removeHighlightByAttackList(List<PawnController> _list)
	{
		print("--------removeHighlightByAttackList--------");
		for (int index = _highLightContainer.childCount - 1; index >= 0; index--)
		{
			Transform child = _highLightContainer.GetChild(index);
			PawnController targetPawn = child.GetComponent<HighLightAnimation>().targetPawn;
			if (!targetPawn.isPreDamage)
			{
				print("name == " + targetPawn.name);
				child.parent = _highLightStock;
				child.localPosition = new Vector3(0f, 0f, 0f);
				child.gameObject.SetActiveRecursively(false);
			}
		}

		print("--------========================--------");
		highlightList = new List<Vector2>();
	}

	/// <summary>
	/// Always takes child 0, because reparenting removes it from the container; the count is read
	/// once before the loop.
	/// </summary>
	public void removeHighLight()
	{
		int childCount = _highLightContainer.childCount;
		for (int i = 0; i < childCount; i++)
		{
			Transform child = _highLightContainer.GetChild(0);
			child.parent = _highLightStock;
			child.localPosition = new Vector3(0f, 0f, 0f);
			child.gameObject.SetActiveRecursively(false);
		}

		highlightList = new List<Vector2>();
	}

    /// <summary>
    /// Resets the tile at flat number baseNum + moveNum to a white widget and Default status,
    /// regardless of grey.
    /// </summary>
    public void defaultColor(int baseNum, int moveNum)
	{
		int arrayNum = baseNum + moveNum;
		_ = matrixArray[arrayNum - 1];
		GameObject tileObject = GameObject.Find(arrayNum.ToString());
		UIWidget widget = tileObject.GetComponentInChildren<UIWidget>();
		tileObject.GetComponent<Tile>().movableStatus = "Default";
		widget.color = Color.white;
	}

    public void checkDistance(Vector3 posA)
	{
	}

    /// <summary>
    /// Writes num into the cell's occupancy slot; is2xAroundContainSwitch writes 1, and 0 reads as
    /// free.
    /// </summary>
    public void arrayContainSwitch(int num, Vector2 mx)
	{
		int arrayNum = matrixToArray(mx);
		matrixArray[arrayNum - 1] = num;
	}

    /// <summary>
    /// Returns the 1-based flat number x + MaxHorizontal*(y-1); (3,2) on four columns is 7, which
    /// is also that tile's GameObject name.
    /// </summary>
    public int matrixToArray(Vector2 mx)
	{
		return Mathf.FloorToInt(mx.x + MaxHorizontal * (mx.y - 1f));
	}

    /// <summary>
    /// Reads occupancy directly, so the coordinate must be inside the board; check it with
    /// checkArrayRange or floorLimitCheck first.
    /// </summary>
    public int matrixToArrayContain(Vector2 mx)
	{
		int arrayNum = Mathf.FloorToInt(mx.x + MaxHorizontal * (mx.y - 1f));
		return matrixArray[arrayNum - 1];
	}

    /// <summary>
    /// Both the flat-number test and the per-axis tests must pass; the axis tests reject (5,1) on
    /// four columns, whose flat number 5 is still within the array.
    /// </summary>
    public bool checkArrayRange(Vector2 mx)
	{
		bool result = false;
		if (Mathf.FloorToInt(mx.x + MaxHorizontal * (mx.y - 1f)) <= matrixArray.Length)
		{
			result = true;
		}
		else
		{
			result = false;
		}

		if (mx.x > MaxHorizontal)
		{
			result = false;
		}

		if (mx.x < 1f)
		{
			result = false;
		}

		if (mx.y > MaxVertical)
		{
			result = false;
		}

		if (mx.y < 1f)
		{
			result = false;
		}

		return result;
	}

    /// <summary>
    /// Cell centre in the tile parent's local space, matching makeTiles without jitter: (1,1) is
    /// (-0.375, 0.5625) and (4,4) is (0.375, -0.5625).
    /// </summary>
    public Vector3 MatrixToPosition(Vector2 mx)
	{
		return new Vector3(-0.375f + matrixScale.x * (mx.x -1), 0.5625f - matrixScale.y * (mx.y - 1), 0f);
	}

    /// <summary>
    /// Plain scaling of the coordinate by cell size, with no origin offset.
    /// </summary>
    public Vector3 MatrixToScreen(Vector2 mx)
	{
		Vector3 result = new Vector3(matrixScale.x * mx.x, matrixScale.y * mx.y, 0f);
		print("MatrixToScreen " + mx + "  to  " + result);
		print("===========");
		return result;
	}

    /// <summary>
    /// Point half a cell right and down from the centre of mx, the middle of a 2x2 block whose
    /// top-left cell is mx; (1,1) gives (-0.25, 0.375).
    /// </summary>
    public Vector3 MatrixToPositionIs2x(Vector2 mx)
	{
		print("mx " + mx);
		float x = -0.375f + matrixScale.x * (mx.x -1) + matrixScale.x / 2f;
		float y = 0.5625f - matrixScale.y * (mx.y - 1) - matrixScale.y / 2f;
		Vector3 result = new Vector3(x, y, 0f);
		print("MatrixToPosition : " + result);
		print("===========");
		return result;
	}

    /// <summary>
    /// Inverse of MatrixToPosition, relying on _buffa; (0.1, -0.2) gives x = floor(0.6/0.25)+1 = 3
    /// and y = -floor(-0.95/0.375) = 3.
    /// </summary>
    public Vector2 PositionToMatrix(Vector3 pos)
	{
		Vector2 result = new Vector2(Mathf.FloorToInt((pos.x - _buffa.x) / matrixScale.x), -Mathf.FloorToInt((pos.y - _buffa.y) / matrixScale.y));
		result.x += 1f;
		return result;
	}

    /// <summary>
    /// Maps to a 640 by 1136 reference: x is the absolute scaled value and y = floor(|scaled y| -
    /// 1136) + 568. On an 1136-high screen, y = 1000 gives -136 + 568 = 432.
    /// </summary>
    public Vector2 getPosition(Vector3 pos)
	{
		float scaleX = 640f / screenVector.x;
		float scaleY = 1136f / screenVector.y;
		int screenX = Mathf.FloorToInt(Mathf.Abs(scaleX * pos.x));
		int screenY = Mathf.FloorToInt(Mathf.Abs(scaleY * pos.y) - 1136f);
		screenY += 568;
		return new Vector2(screenX, screenY);
	}

    /// <summary>
    /// tileSize is matrixScale.x floored; with the 0.25 scale from InitializeTile it is 0, so the
    /// result works out to (0, pawnOffsetY, 0).
    /// </summary>
    public Vector3 MatrixToPosition2(Vector2 mx)
	{
		int offsetY = _gameManager.pawnOffsetY;
		int tileSize = Mathf.FloorToInt(matrixScale.x);
		return new Vector3(tileSize * (mx.x - 1f) + tileSize / 2, offsetY + -tileSize * (mx.y - 1f) - tileSize / 2, 0f);
	}

    /// <summary>
    /// Scales to a 640 by 960 reference, measures y from the top, subtracts a 95-unit margin,
    /// divides both axes by matrixScale.x and adds 1 for 1-based coordinates.
    /// </summary>
    public Vector2 PositionToMatrix2(Vector2 pos)
	{
		float scaleX = 640f / screenVector.x;
		float scaleY = 960f / screenVector.y;
		float screenX = Mathf.Abs(scaleX * pos.x);
		float screenY = Mathf.FloorToInt(Mathf.Abs(scaleY * pos.y - 960f));
		int x = Mathf.FloorToInt((screenX - 95f) / matrixScale.x) + 1;
		int y = 1 + Mathf.FloorToInt((screenY - 95f) / matrixScale.x);
		return new Vector2(x, y);
	}

    /// <summary>
    /// Takes the grid origin at the local origin and uses matrixScale.x for rows as well; (0.3,
    /// -0.3) gives column 2, row 2, and reads flat number 2 + MaxHorizontal.
    /// </summary>
    public int getNowMatrixTile(Vector3 pos)
	{
		int column = Mathf.FloorToInt(pos.x / matrixScale.x) + 1;
		int row = -Mathf.FloorToInt(pos.y / matrixScale.x);
		int arrayNum = column + (row - 1) * MaxHorizontal;
		return matrixArray[arrayNum - 1];
	}

    /// <summary>
    /// Same lookup as matrixToArrayContain, so the coordinate must be on the board.
    /// </summary>
    public int getMatrixTileAvaiable(Vector2 mx)
	{
		int arrayNum = Mathf.FloorToInt(mx.x + (mx.y - 1f) * MaxHorizontal);
		return matrixArray[arrayNum - 1];
	}

	/// <summary>
	/// Colors each listed cell through matrixColorRed, so grey cells in the list stay grey.
	/// </summary>
	public void highlightTiles(List<Vector2> _list)
	{
		for (int i = 0; i < _list.Count; i++)
		{
			matrixColorRed(_list[i]);
		}
	}

    private void Update()
	{
	}
}
