/*
 * Sets up a 6-column by 11-row tile grid at Start, and makeTiles lays out MaxHorizontal *
 * MaxVertical copies of the tile prefab as children. makeTiles reads the counters that
 * InitializeTile sets and never resets them.
 */
using UnityEngine;

public class GroundDesigner : MonoBehaviour
{
    private int[] matrixArray; // マス目番地の採番用

    public int roomWidths; // 一行のマス目数
    public Vector2 matrixScale; // マス目の間隔

    public int MaxHorizontal;
    public int MaxVertical;
    public int verticalNumber;
    public int horizontalNumber;

    public GameObject _tilePrefab;

    // Start is called before the first frame update
    void Start()
    {
        InitializeTile();
    }

    void makeTiles()
    {
        for (int i = 1; i <= (MaxHorizontal) * (MaxVertical); i++)
        {
            // verticalNumber counts columns and wraps at MaxHorizontal + 1. The seventh tile of a
            // 6-wide grid starts row 2.
            if (verticalNumber >= MaxHorizontal + 1)
            {
                verticalNumber = 1;
                horizontalNumber++;
            }

            // ここでタイルのプレハブを作る処理
            GameObject _tile = Instantiate(_tilePrefab) as GameObject;
            _tile.transform.parent = this.transform;
            float _tileRollNum = Random.Range(-0.015f, 0.015f);

            // z軸方向にずらしてちらつき無くす

            var tileTransform = _tile.transform;
            tileTransform.name = "tile";
            var scale = tileTransform.localScale;
            // Spacing comes from the tile's own localScale, not from matrixScale. At scale 1,
            // column 1 of row 2 sits at (0.5, -1.5).
            _tile.transform.localPosition = new Vector3(
                (verticalNumber - 1) * scale.x + scale.x / 2
                , -((horizontalNumber - 1) * scale.y + scale.y / 2)
                , _tileRollNum);

            verticalNumber++;
        }
    }

    private void InitializeTile()
    {
        roomWidths = 4;
        matrixScale.x = 0.2f;
        matrixScale.y = 0.3f;
        matrixArray = new int[60];
        MaxHorizontal = 6;
        MaxVertical = 11;
        verticalNumber = 1;
        horizontalNumber = 1;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
