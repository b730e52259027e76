using UnityEngine;

/// <summary>
/// Score holder for one grid cell, used by EvaluationMap to choose where an AI piece moves.
/// </summary>
public class Eval : MonoBehaviour
{
    // 駒の移動範囲先の評価
    public int attackDiffPoint;  // （攻撃範囲）-（攻撃可能数）
    public int moveWishPoint; // （移動範囲）-（リスク）
    public int damagedPoint; // 被ダメージ
    public int totalEvalution; // 評価の最終点数　コレが最も大きくなるものが定まる
    public int MasterDefensePoint; // AI駒がマスターを守りたい度　値が大きいほど守る

    /// <summary>
    /// One-based cell coordinates (column, row), matched against move range entries.
    /// </summary>
    public Vector2 MX; // マス目の座標（横, 縦）

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
