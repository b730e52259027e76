/*
 * Builds a square grid of tile objects under the MatrixTile object and keeps a parallel int array
 * with one entry per cell, addressed by 1-based (column, row) coordinates. Start sizes the grid
 * and array in InitializeTile, then makeTiles creates tiles named 1 to N in row-major order, so
 * every lookup by coordinate goes through matrixToArray and then GameObject.Find on that name. The
 * colour methods set both the tile widget colour and the Tile.movableStatus string, which later
 * calls read back to list, test or reset marked cells. Other helpers convert between cell
 * coordinates, local positions and screen positions, using matrixScale.x as the cell size on both
 * axes.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MatrixTile : MonoBehaviour
{
    public GameObject _tile;
    private GameObject _matrixTile;

    /// <summary>
    /// Running column counter for makeTiles; it starts at 1 and wraps after MaxHorizontal.
    /// </summary>
    private int verticalNumber;
    /// <summary>
    /// Running row counter; InitializeTile must reset both counters to 1 before each makeTiles
    /// pass.
    /// </summary>
    private int horizontalNumber;

    public Vector2 matrixScale;

    public int MaxVertical;
    public int MaxHorizontal;

    /// <summary>
    /// One value per cell at index matrixToArray(cell) - 1; makeSafeList3 treats a 0 as an open
    /// cell.
    /// </summary>
    public int[] matrixArray;
    public Vector2 screenVector;
    private GameManager _gameManager;
    public int roomWidths;
    public int nearLimit;
    private Vector3 basePos;
    int Xbuffa = 0;
    int Ybuffa = 0;
    // Start is called before the first frame update
    void Start()
    {
        screenVector.x = Screen.width;
        screenVector.y = Screen.height;

        _gameManager = GameObject.Find("UI").GetComponentInChildren<GameManager>();
        _matrixTile = GameObject.Find("MatrixTile");

        // InitializeTile must run first, because makeTiles reads MaxHorizontal, MaxVertical and
        // the reset counters.
        InitializeTile();
        makeTiles();
    }

    /// <summary>
    /// Sets the grid width, an array of width squared entries, nearLimit and the cell scale for
    /// width 3, 4 or 5. matrixScale.y only sizes sprites, while positions use matrixScale.x.
    /// </summary>
    void InitializeTile()
    {
        roomWidths = Random.Range(3, 6);
        roomWidths = 4;
        print("roomWidths " + roomWidths);
        matrixScale.x = 160;
        matrixScale.y = 214;
        if (roomWidths == 3)
        {
            nearLimit = 1;
            matrixArray = new int[9];
        }
        if (roomWidths == 4)
        {
            nearLimit = 3;
            matrixArray = new int[16];
        }
        if (roomWidths == 5)
        {
            nearLimit = 4;
            matrixArray = new int[25];
        }
        MaxHorizontal = roomWidths;
        MaxVertical = roomWidths;

        verticalNumber = 1;
        horizontalNumber = 1;
    }

    /// <summary>
    /// Moves this object to a fixed local origin chosen by width, then passes its transform to
    /// GameManager; Start must have run so _gameManager is set.
    /// </summary>
    public void basePositionChange()
    {
        basePos = this.transform.localPosition;
        if (roomWidths == 3)
        {
            basePos.x = -190f;
            basePos.y = 260f;
            Xbuffa = -60;
            Ybuffa = 56;
        }
        if (roomWidths == 4)
        {
            basePos.x = -320f;
            basePos.y = 307f;
            Xbuffa = 64;
            Ybuffa = 20;
        }
        if (roomWidths == 5)
        {
            basePos.x = -326f;
            basePos.y = 326f;
            Xbuffa = 58;
            Ybuffa = 10;
        }

        this.transform.localPosition = basePos;
        _gameManager.basePositionChangeByTransform(this.transform);
    }

    void makeTiles()
    {
        for (int q = 1; q <= MaxHorizontal * MaxVertical; q++)
        {
            // Once the column passes MaxHorizontal, the next row starts: with width 4, q = 5 lands
            // at column 1, row 2.
            if (verticalNumber >= (MaxHorizontal + 1))
            {
                verticalNumber = 1;
                horizontalNumber++;
            }
            GameObject tileObject = Instantiate(_tile);

            Tile _mTile = tileObject.GetComponent<Tile>();
            UISprite sprites = tileObject.GetComponentInChildren<UISprite>();

            tileObject.transform.parent = _matrixTile.transform;
            tileObject.transform.localScale = new Vector3(1, 1, 1);
            sprites.transform.localScale = new Vector3(matrixScale.x, matrixScale.y, 1);
            // Gives each sprite a distinct z that decreases as q grows.
            sprites.transform.localPosition = new Vector3(0, 0, -q);

            // Cell centre: q = 6 with width 4 is column 2, row 2, so x = 160 + 80 = 240 and y =
            // -240; rows go downward.
            tileObject.transform.localPosition = new Vector3(((verticalNumber - 1) * matrixScale.x) + (matrixScale.x / 2), -(((horizontalNumber - 1) * matrixScale.x) + (matrixScale.x / 2)), 0);

            _mTile.horizontalID = verticalNumber.ToString();

            // Reading the cell back from that position gives (floor(1.5) + 1, -floor(-1.5)) = (2,
            // 2), and matrixToArray of that is 6, the tile's name.
            Vector2 _mx = PositionToMatrix(tileObject.transform.localPosition);
            _mTile._mx = _mx;
            _mTile.movableStatus = "Default";
            // Each of the three suffixes appears twice, so each one is picked with equal odds.
            List<string> _nums = new List<string> { "1", "1", "2", "2", "3", "3" };
            int rnd = Random.Range(0, _nums.Count);
            sprites.spriteName = "tile2_" + _nums[rnd];
            // The name is the 1-based array number that every GameObject.Find lookup below depends
            // on.
            tileObject.name = q.ToString();
            verticalNumber++;
        }
    }


    public void allCheckTileNumber()
    {
    }


    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so until then the old tiles still
    /// exist alongside the new ones of the same names.
    /// </summary>
    public void resetTile()
    {
        int m = this.transform.childCount;
        for (int a = 0; a < m; a++)
        {
            Destroy(this.transform.GetChild(a).gameObject);
        }

        InitializeTile();
        makeTiles();
    }

    /// <summary>
    /// Takes a zero-based index, unlike matrixToArray, which returns a one-based number: index 5
    /// with width 4 gives (5 % 4 + 1, 5 / 4 + 1) = (2, 2), using integer division.
    /// </summary>
    public Vector2 arrayToMatrix(int num)
    {
        float horiG = Mathf.FloorToInt(num % MaxHorizontal);
        float vertiG = Mathf.FloorToInt(num / MaxHorizontal);

        Vector2 _mX = new Vector2(0, 0);
        _mX.x = horiG+1;
        _mX.y = vertiG+1;
        return _mX;
    }

    /// <summary>
    /// Collects the cells on the outer ring of the grid whose array value is 0, then shuffles them;
    /// the list is empty when no such cell exists.
    /// </summary>
    public List<Vector2> makeSafeList3()
    {
        List<Vector2> _list = new List<Vector2>();
        for (int z = 0; z < matrixArray.Length; z++)
        {
            Vector2 chk = arrayToMatrix(z);
            if (matrixToArrayContain(chk) == 0)
            {
                if(chk.x == 1 || chk.y == 1 || chk.x == MaxHorizontal || chk.y == MaxVertical)
                {
                    _list.Add(chk);
                }
            }
        }
        reshuffleVector2(_list);
        
        return _list;
    }


    /// <summary>
    /// Shuffles in place: each position swaps with a random position at or after it, since
    /// Random.Range with ints excludes its upper bound.
    /// </summary>
    void reshuffleVector2(List<Vector2> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            Vector2 temp = list[i];
            int randomIndex = Random.Range(i, list.Count);
            list[i] = list[randomIndex];
            list[randomIndex] = temp;
        }
    }


    public void tileDefault(Vector2 mx)
    {
        int arrayNum = matrixToArray(mx);
        return;
    }

    /// <summary>
    /// Find returns null when no tile has that number, so the GetComponent call then throws.
    /// </summary>
    public string getTileType(Vector2 mx)
    {
        int arrayNum = matrixToArray(mx);
        return GameObject.Find(arrayNum.ToString()).GetComponent<Tile>().tileType;
    }

    /// <summary>
    /// For whole numbers this is true only when both coordinates lie in 1..Max inclusive; a
    /// fraction such as 0.5 also passes the &gt; 0 test.
    /// </summary>
    public bool floorLimitCheck(Vector2 mx)
    {
        bool limitCheck = false;
        if (mx.x > 0 && mx.y > 0 && mx.x <= MaxHorizontal && mx.y <= MaxVertical)
        {
            limitCheck = true;
        }
        else
        {
            limitCheck = false;
        }
        return limitCheck;
    }

    /// <summary>
    /// Applies floorLimitCheck and then the same bounds written as exclusive limits; for
    /// whole-number cells both tests agree.
    /// </summary>
    public bool checkMoveAvaiable3(Vector2 mx)
    {
        bool search = false;

        if(floorLimitCheck(mx))
        {
            if (mx.x <= 0 || mx.x >= MaxHorizontal + 1 || mx.y <= 0 || mx.y >= MaxVertical + 1)
            {
                search = false;
            }
            else
            {
                search = true;
            }
        }
        else
        {
            search = false;
        }
        return search;
    }

    /// <summary>
    /// baseNum + moveNum is a one-based cell number, and the method returns the stored value; a sum
    /// outside 1..length throws.
    /// </summary>
    public int checkMoveAvaiable(int baseNum, int moveNum)
    {
        int _num = baseNum + moveNum;
        int avaiable = matrixArray[_num - 1];
        return avaiable;
    }

    /// <summary>
    /// This is a bounds test only: true when x is in 1..MaxHorizontal and y is in 1..MaxVertical,
    /// for whole numbers.
    /// </summary>
    public bool checkMoveAvaiable2(Vector2 mx)
    {
        bool search = false;
        if (mx.x <= 0 || mx.x >= MaxHorizontal + 1 || mx.y <= 0 || mx.y >= MaxVertical + 1)
        {
            search = false;
        }
        else
        {
            search = true;
        }
        return search;
    }
    public bool checkTargetSearch(Vector2 mx)
    {
        bool search = false;
        if (mx.x <= 0 || mx.x >= MaxHorizontal + 1 || mx.y <= 0 || mx.y >= MaxVertical + 1)
        {
            search = false;
        }
        else
        {
            search = true;
        }



        return search;
    }

    /// <summary>
    /// Marks tile number baseNum + moveNum blue without the grey check that matrixColorBlue makes.
    /// </summary>
    public void moveAvaiableColor(int baseNum, int moveNum)
    {
        int _num = baseNum + moveNum;
        int avaiable = matrixArray[_num - 1];

        // Relies on tile names matching array numbers; with no tile of that name, tile is null and
        // this throws.
        GameObject tile = GameObject.Find(_num.ToString());
        UIWidget _targetWidget = tile.GetComponentInChildren<UIWidget>();
        tile.GetComponent<Tile>().movableStatus = "blue";
        _targetWidget.color = Color.blue;

    }

    /// <summary>
    /// A grey tile keeps its state; any other status is replaced with blue.
    /// </summary>
    public void matrixColorBlue(Vector2 mx)
    {
        string tileColor = checkMatrixColor(mx);
        if(tileColor == "grey")
        {
            return;
        }
        int _num = matrixToArray(mx);
        GameObject tile = GameObject.Find(_num.ToString());
        UIWidget _targetWidget = tile.GetComponentInChildren<UIWidget>();
        tile.GetComponent<Tile>().movableStatus = "blue";
        _targetWidget.color = Color.blue;
    }

    /// <summary>
    /// Works like the blue and red setters, but the caller supplies both the widget colour and the
    /// status string that checkMatrixColor and getColoredTileList later read.
    /// </summary>
    public void matrixColor(Vector2 mx,Color _c, string colorString)
    {
        string tileColor = checkMatrixColor(mx);
        if (tileColor == "grey")
        {
            return;
        }
        int _num = matrixToArray(mx);
        GameObject tile = GameObject.Find(_num.ToString());
        UIWidget _targetWidget = tile.GetComponentInChildren<UIWidget>();
        tile.GetComponent<Tile>().movableStatus = colorString;
        _targetWidget.color = _c;
    }

    /// <summary>
    /// Returns the stored cell of every child whose status is anything other than Default, in child
    /// order.
    /// </summary>
    public List<Vector2> getColoredTileList()
    {
        List<Vector2> _list = new List<Vector2>();
        int m = this.transform.childCount;
        for (int a = 0; a < m; a++)
        {
            Tile _mTile = this.transform.GetChild(a).GetComponent<Tile>();
            if(_mTile.movableStatus != "Default")
            {
                _list.Add(_mTile._mx);
            }
        }
        return _list;
    }


    public string getColoredTile(Vector2 mx)
    {
        int _num = matrixToArray(mx);
        string statusString = GameObject.Find(_num.ToString()).GetComponent<Tile>().movableStatus;
        return statusString;
    }

    /// <summary>
    /// Resets every tile that is not Default, grey tiles included.
    /// </summary>
    public void allTileDefault()
    {
        int m = this.transform.childCount;
        for (int a = 0; a < m; a++)
        {
            Tile _mTile = this.transform.GetChild(a).GetComponent<Tile>();
            if(_mTile.movableStatus != "Default")
            {
                matrixColorDefault(_mTile._mx);
            }
        }
    }

    public void matrixColorRed(Vector2 mx)
    {
        string tileColor = checkMatrixColor(mx);
        if (tileColor == "grey")
        {
            return;
        }
        int _num = matrixToArray(mx);
        GameObject tile = GameObject.Find(_num.ToString());
        UIWidget _targetWidget = tile.GetComponentInChildren<UIWidget>();
        tile.GetComponent<Tile>().movableStatus = "red";
        _targetWidget.color = Color.red;
    }

    /// <summary>
    /// Overwrites any status, and grey is the one status that the blue, red and matrixColor setters
    /// do not replace.
    /// </summary>
    public void matrixColorGrey(Vector2 mx)
    {
        int _num = matrixToArray(mx);
        GameObject tile = GameObject.Find(_num.ToString());
        UIWidget _targetWidget = tile.GetComponentInChildren<UIWidget>();
        tile.GetComponent<Tile>().movableStatus = "grey";
        _targetWidget.color = Color.grey;
    }

    /// <summary>
    /// Takes the widget from a child named sprite rather than searching all children.
    /// </summary>
    public void matrixColorYellow(Vector2 mx)
    {
        int _num = matrixToArray(mx);
        GameObject tile = GameObject.Find(_num.ToString());
        UIWidget _targetWidget = tile.transform.Find("sprite").GetComponent<UIWidget>();
        tile.GetComponent<Tile>().movableStatus = "yellow";
        _targetWidget.color = Color.yellow;
    }

    /// <summary>
    /// Offsets by a whole cell: (1, 1) gives (160 + 80, -160 - 160) = (240, -320).
    /// </summary>
    public Vector3 MatrixToPosition3(Vector2 mx)
    {
        return new Vector3(matrixScale.x * mx.x + matrixScale.x / 2, -matrixScale.x * mx.y - matrixScale.x, 0);
    }

    /// <summary>
    /// Scales screen pixels into a 640 by 1136 space; x becomes absolute plus 50 and y is scaled as
    /// is, and both are floored.
    /// </summary>
    public Vector2 getPosition2(Vector3 pos)
    {
        float _x = 640 / screenVector.x;
        float _y = 1136f / screenVector.y;
        int _xPos = Mathf.FloorToInt(Mathf.Abs(_x * pos.x) + 50);
        int _yPos = Mathf.FloorToInt(_y * pos.y);
        return new Vector2(_xPos, _yPos);
    }

    public void matrixColorDefault(Vector2 mx)
    {
        int _num = matrixToArray(mx);
        GameObject tile = GameObject.Find(_num.ToString());
        UIWidget _targetWidget = tile.transform.Find("sprite").GetComponent<UIWidget>();
        tile.GetComponent<Tile>().movableStatus = "Default";
        _targetWidget.color = UnityEngine.Color.white;
    }

    /// <summary>
    /// Returns an empty string when no tile has that number, so a caller comparing the result to
    /// grey carries on.
    /// </summary>
    public string checkMatrixColor(Vector2 mx)
    {
        int _num = matrixToArray(mx);
        string color = "";
        GameObject tile = GameObject.Find(_num.ToString());
        if(tile != null)
        {
            color = tile.GetComponent<Tile>().movableStatus;
        }
        return color;
    }

    /// <summary>
    /// Counterpart of moveAvaiableColor: resets tile baseNum + moveNum to white and Default.
    /// </summary>
    public void defaultColor(int baseNum, int moveNum)
    {
        int _num = baseNum + moveNum;
        int avaiable = matrixArray[_num - 1];

        GameObject tile = GameObject.Find(_num.ToString());
        UIWidget _targetWidget = tile.GetComponentInChildren<UIWidget>();
        tile.GetComponent<Tile>().movableStatus = "Default";
        _targetWidget.color = Color.white;
    }

    


    public void checkDistance(Vector3 posA)
    {

    }

    /// <summary>
    /// Cells are not bounds-checked here, so a column past the width maps onto the next row: (5, 1)
    /// with width 4 gives 5, the slot of (1, 2). checkArrayRange tests this first.
    /// </summary>
    public void arrayContainSwitch(int num, Vector2 mx)
    {
        int _num = matrixToArray(mx);
        matrixArray[_num - 1] = num;
    }


    /// <summary>
    /// One-based row-major number: (2, 3) with width 4 gives 2 + 4 * 2 = 10, the tile's name;
    /// subtract 1 to index matrixArray.
    /// </summary>
    public int matrixToArray(Vector2 mx)
    {
        return Mathf.FloorToInt(mx.x + MaxHorizontal * (mx.y - 1));
    }


    public int matrixToArrayContain(Vector2 mx)
    {
        int _num = Mathf.FloorToInt(mx.x + MaxHorizontal * (mx.y - 1));
        return matrixArray[_num-1];
    }

    /// <summary>
    /// True only when 1 &lt;= x &lt;= MaxHorizontal and 1 &lt;= y &lt;= MaxVertical, because the
    /// later checks override the first length test.
    /// </summary>
    public bool checkArrayRange(Vector2 mx)
    {
        bool search = false;
        if(Mathf.FloorToInt(mx.x + MaxHorizontal * (mx.y - 1))<=matrixArray.Length)
        {
            search = true;
        }
        else
        {
            search = false;
        }

        if(mx.x > MaxHorizontal)
        {
            search = false;
        }

        if (mx.x < 1)
        {
            search = false;
        }

        if(mx.y > MaxVertical)
        {
            search = false;
        }
        if (mx.y < 1)
        {
            search = false;
        }

        return search;
    }
    /// <summary>
    /// Cell centre for a 1-based column and row, matching makeTiles: (2, 2) gives (160 + 80, -160 -
    /// 80) = (240, -240), with 160 / 2 as integer division.
    /// </summary>
    public Vector3 MatrixToPosition(int _hori,int _vert)
    {
        
        int _num = Mathf.FloorToInt(matrixScale.x);
        return new Vector3(_num * (_hori - 1) + _num / 2, -_num * (_vert - 1) - _num / 2, 0);
    }

    /// <summary>
    /// Same centre as MatrixToPosition, shifted up by GameManager's pawnOffsetY.
    /// </summary>
    public Vector3 MatrixToPosition2(Vector2 mx)
    {
        int _offsetY = _gameManager.pawnOffsetY;
        int _xNum = Mathf.FloorToInt(matrixScale.x);
        int _yNum = Mathf.FloorToInt(matrixScale.x);
        return new Vector3(_xNum * (mx.x - 1) + _xNum / 2, _offsetY - _yNum * (mx.y - 1) - _yNum / 2, 0);
    }

    /// <summary>
    /// Inverse of the makeTiles placement; negating the floored y works because tile y values are
    /// negative.
    /// </summary>
    public Vector2 PositionToMatrix(Vector3 pos)
    {

        return new Vector2(Mathf.FloorToInt(pos.x / matrixScale.x) + 1, -Mathf.FloorToInt(pos.y / matrixScale.x));
    }
    /// <summary>
    /// Scales x to 0..640 and y to 0..1136, then shifts y by -568, so screen y = 0 maps to -568 and
    /// full screen height maps to 568.
    /// </summary>
    public Vector2 getPosition(Vector3 pos)
    {
        float _x = 640 / screenVector.x;
        float _y = 1136f / screenVector.y;
        int _xPos = Mathf.FloorToInt(Mathf.Abs(_x * pos.x));
        int _yPos = Mathf.FloorToInt(Mathf.Abs(_y * pos.y) - 1136);
        _yPos += 568;
        return new Vector2(_xPos, _yPos);
    }
    /// <summary>
    /// Uses a 960 height and a 95 offset: on a 640 by 960 screen, (255, 705) gives x 255 and y |705
    /// - 960| = 255, so the cell is (floor(160 / 160) + 1, 1 + 1) = (2, 2).
    /// </summary>
    public Vector2 PositionToMatrix2(Vector2 pos)
    {
        float _xImp = 640 / screenVector.x;
        float _yImp = 960 / screenVector.y;
        float _xPos = Mathf.Abs(_xImp * pos.x);
        float _yPos = Mathf.FloorToInt(Mathf.Abs(_yImp * pos.y - 960));

        Vector2 _vec = new Vector2(Mathf.FloorToInt((_xPos-95) / matrixScale.x) + 1, 1 + Mathf.FloorToInt((_yPos-95) / matrixScale.x));
 
        return _vec;
    }

    /// <summary>
    /// Runs PositionToMatrix and then matrixToArray, and returns the stored value for the cell
    /// under a local position.
    /// </summary>
    public int getNowMatrixTile(Vector3 pos)
    {
        int _xPos = Mathf.FloorToInt(pos.x / matrixScale.x) + 1;
        int _tmpYPos =-Mathf.FloorToInt(pos.y / matrixScale.x);
        int arrayNum = _xPos + ((_tmpYPos - 1) * MaxHorizontal);
        int _avaiable = matrixArray[arrayNum - 1];
        return _avaiable;
    }

    public int getMatrixTileAvaiable(Vector2 mx)
    {
        int _num = Mathf.FloorToInt(mx.x + (mx.y - 1) * MaxHorizontal);
        int _avaiable = matrixArray[_num - 1];
        return _avaiable;
    }

    /// <summary>
    /// Marks each listed cell red; grey cells in the list stay grey.
    /// </summary>
    public void highlightTiles(List<Vector2> _list)
    {
        for (int a = 0; a < _list.Count; a++)
        {
            matrixColorRed(_list[a]);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
