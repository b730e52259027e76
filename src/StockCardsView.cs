/*
 * Each DrawCard rebuilds the row. The old CardUI children are destroyed, then _count copies of
 * _card are added at half scale, 80 units apart from x 0, each set to one card number.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the reward stock cards in a row on "stock_background".
/// </summary>
public class StockCardsView : MonoBehaviour
{
    public GameObject _card;

    public void DrawCard(int _count,List<int> _cards){
        foreach(CardUI _c in GetComponentsInChildren<CardUI>()){
            Destroy(_c.gameObject);
        }
        // _count must not exceed _cards.Count. For example, the fourth card (i 3) sits at x 240.
        for(int i = 0; i < _count; i++){
            GameObject _cardObject = Instantiate(_card);
            _cardObject.transform.parent = this.transform;
            _cardObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            _cardObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(80 * i, 0);
            _cardObject.GetComponent<CardUI>().SetCard(_cards[i], "stock");
        }
    }
}
