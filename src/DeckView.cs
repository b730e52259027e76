using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists the ally deck under the child "main" and the reward stock under the child "stock", eight
/// cards a row.
/// </summary>
public class DeckView : MonoBehaviour
{
    public GameObject _card;

    public void SetDeck(List<int> _deck,bool isMain){
        Transform _container = transform.Find(isMain ? "main" : "stock");
        foreach(CardUI _c in _container.GetComponentsInChildren<CardUI>(true)){
            Destroy(_c.gameObject);
        }
        for(int i = 0; i < _deck.Count; i++){
            GameObject _obj = Instantiate(_card) as GameObject;
            _obj.transform.parent = _container;
            _obj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            _obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(-420 + 120 * (i % 8), -170 * (i / 8));
            _obj.GetComponent<CardUI>().SetCard(_deck[i], "deck");
        }
    }
}
