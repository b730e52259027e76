/*
 * Builds one Eval child per square of the RockTileMatrix grid, and callers then fill each child's
 * scores from per-square lists so the best square to move to can be picked. generateMaps must run
 * first, because it creates the children and caches the matrix that writeRiskMap reads. Child
 * index k, list index k and square (k % MaxHorizontal + 1, k / MaxHorizontal + 1) all refer to the
 * same square, so every list passed in needs at least as many entries as there are children.
 * totalEvalution holds whatever writeDistanceMap or writeMasterDefenseMap wrote last.
 */
using System.Collections.Generic;
using UnityEngine;

public class EvaluationMap : MonoBehaviour
{

    public GameObject _evalPrefab;
    private RockTileMatrix _matrixTile;
    private int MaxHorizontal;
    private int MaxVertical;
    private Common _common;
    private Camera _camera;

    void Start()
    {

    }

    public void generateMaps()
    {
        _common = GameObject.Find("Common").GetComponent<Common>();
        _camera = GameObject.Find("Camera3D").GetComponent<Camera>();
        _matrixTile = GameObject
                .Find("TileManager").GetComponent<RockTileMatrix>();
        MaxHorizontal = _matrixTile.MaxHorizontal;
        MaxVertical = _matrixTile.MaxVertical;

        int horizontalNumber = 1;
        int verticalNumber = 1;

        // Walks the squares row by row: with MaxHorizontal 6, i = 7 pushes horizontalNumber to 7,
        // so it wraps to 1 and verticalNumber becomes 2.
        for (int i = 1; i <= (MaxHorizontal) * (MaxVertical); i++)
        {
            if (horizontalNumber >= MaxHorizontal + 1)
            {
                horizontalNumber = 1;
                verticalNumber++;
            }

            // Squares are 0.25 wide and 0.375 tall, starting from (-0.5, 0.65); square (1,1) is
            // centred at x = 0.125 - 0.5 = -0.375 and y = -0.1875 + 0.65 = 0.4625.
            Vector3 _wp = new Vector3(0.25f, 0.375f, 0.1f);
            Vector3 _initp = new Vector3(-0.5f, 0.65f, 0.1f);
            Vector3 tilePos = new Vector3(
                (horizontalNumber - 1) * _wp.x + _wp.x / 2 + _initp.x
                , -((verticalNumber - 1) * _wp.y + _wp.y / 2)
                + _initp.y, _initp.z);

            // Passes the point through the Common conversions, then shifts it by fixed offsets.
            tilePos = _common.PositionToWorldToScreen(tilePos);
            tilePos = _common.getPosition(tilePos);
            tilePos.x -= 15f;
            tilePos.y += 90f;


            Vector2 mass = new Vector2(horizontalNumber, verticalNumber);
            GameObject eval = _common.InstantObject(_evalPrefab, transform, tilePos);
            // getHighestScore matches move targets against this coordinate.
            eval.GetComponent<Eval>().MX = mass;
            eval.transform.localPosition = tilePos;

            horizontalNumber++;

            eval.name = "eval" + $"{i}";
        }

        this.transform.localPosition = new Vector3(2000f, 0f, 0f);
    }

    public void mapWrite(PawnController _p)
    {
        int _childCount = this.transform.childCount;

        for (int i = 0; i < _childCount; i++)
        {
            Transform child = this.transform.GetChild(i);

            _matrixTile.getRiskMapNum(i);
            _matrixTile.getAttackableMapNum(i);
        }
    }

    /// <summary>
    /// Keeps the children whose MX is in moveRangeList, sorts them by totalEvalution with the
    /// largest first, and returns the first one's MX. An empty list returns (0,0). A non-empty list
    /// must contain at least one coordinate that matches a child.
    /// </summary>
    public Vector2 getHighestScore(List<Vector2> moveRangeList)
    {
        Vector2 highestScore = new Vector2(0, 0);

        int _ChildCount = this.transform.childCount;
        List<Eval> Temp_EvalList = new List<Eval>();

        // if the movable range exist
        if (moveRangeList.Count > 0)
        {
            // how many eval materials do we have
            for (int i = 0; i < _ChildCount; i++)
            {
                Eval _eval = this.transform.GetChild(i).GetComponent<Eval>();
                for (int j = 0; j < moveRangeList.Count; j++)
                {
                    if (_eval.MX == moveRangeList[j])
                    {
                        Temp_EvalList.Add(_eval);
                        break;
                    }
                }
            }
            // Subtracting the first item from the second sorts in descending order, so scores 5
            // and 8 come out as 8, 5. List.Sort is not stable, so equal scores may come out in
            // either order.
            Temp_EvalList.Sort((mca1, mca2) => mca2.totalEvalution
                - mca1.totalEvalution);
            highestScore = Temp_EvalList[0].MX;
        }

        print("getHighestScore " + highestScore);

        return highestScore;
    }

    /// <summary>
    /// Sets totalEvalution = distance + attackDiffPoint - damagedPoint * classRiskBonus + random +
    /// MasterDefensePoint. For example, 4 + 2 - 3*2 + 1 + 0 = 1.
    /// </summary>
    public void writeDistanceMap(List<int> _list, PawnController _p)
    {
        int _ChildCount = this.transform.childCount;

        for (int i = 0; i < _ChildCount; i++)
        {
            Eval _eval = this.transform.GetChild(i).GetComponent<Eval>();

            int _tilePoint = _list[i];
            _eval.moveWishPoint = _tilePoint;

            // The integer Range excludes its upper bound, so this adds 0, 1 or 2 to break ties.
            int _randomEvalNum =
                UnityEngine.Random.Range(0, 3);
            int _temp =
                _eval.damagedPoint * _p.classRiskBonus;
            // The scaled risk replaces damagedPoint itself, so a second call without a fresh
            // writeRiskMap multiplies it again.
            _eval.damagedPoint = _temp;
            _eval.totalEvalution = _tilePoint + _eval.attackDiffPoint
                - _temp + _randomEvalNum + _eval.MasterDefensePoint;
        }
    }

    public void writeAttackableMap(List<int> _list)
    {
        int _ChildCount = this.transform.childCount;

        for (int i = 0; i < _ChildCount; i++)
        {
            Eval _eval = this.transform.GetChild(i).GetComponent<Eval>();
            int _tilePoint = _list[i];

            _eval.attackDiffPoint = _tilePoint;
        }
    }

    /// <summary>
    /// Where the defense value is positive, risk is added as |damagedPoint * 2| instead of being
    /// subtracted. With damagedPoint 3 that gives +6 rather than -3. Neither branch adds
    /// MasterDefensePoint or the random term.
    /// </summary>
    public void writeMasterDefenseMap(List<int> _list)
    {
        int _ChildCount = this.transform.childCount;

        for (int i = 0; i < _ChildCount; i++)
        {
            Eval _eval = this.transform.GetChild(i).GetComponent<Eval>();
            int _temp = _list[i];
            _eval.MasterDefensePoint = _temp;

            if (_eval.MasterDefensePoint > 0)
            {
                _eval.totalEvalution = _eval.moveWishPoint + _eval.attackDiffPoint +
            Mathf.Abs(_eval.damagedPoint * 2);
            }
            else
            {
                _eval.totalEvalution = _eval.moveWishPoint + _eval.attackDiffPoint
                - _eval.damagedPoint;

            }
        }
    }

    /// <summary>
    /// Copies each square's risk from the cached matrix into damagedPoint.
    /// </summary>
    public void writeRiskMap()
    {
        int _ChildCount = this.transform.childCount;

        for (int i = 0; i < _ChildCount; i++)
        {
            Eval _eval = this.transform.GetChild(i).GetComponent<Eval>();
            int temp = _matrixTile.getRiskMapNum(i);

            _eval.damagedPoint = temp;
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
