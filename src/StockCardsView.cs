using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the reward stock cards in a row on "stock_background".
/// </summary>
public class StockCardsView : MonoBehaviour
{
    public GameObject _card;

    public void DrawCard(int _num,List<int> _cards){
        foreach(CardUI _c in GetComponentsInChildren<CardUI>()){
            Destroy(_c.gameObject);
        }
        for(int i = 0; i < _num; i++){
            GameObject _obj = Instantiate(_card) as GameObject;
            _obj.transform.parent = this.transform;
            _obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            _obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(80 * i, 0);
            _obj.GetComponent<CardUI>().SetCard(_cards[i], "stock");
        }
    }
}
