/*
 * Builds the map view: a short while after Awake, the child MapTileMatrix lays out walls and
 * tiles, and a room prefab goes on every tile whose appear entry is 1. The matrix and appear
 * arrays are then saved, and _gameState becomes "standby". Rooms keep the order they were made in,
 * and setPawnFromRoom joins their decks in that order. Pawns become children of this object and
 * are found again by matrix position. popupDetail records the chosen room and shows the card's
 * name and skill text on its tile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapViewManager : MonoBehaviour
{
    public string _gameState;
    public GameObject _roomPrefab;
    public GameObject _pawnPrefab;
    public GameObject _detailPrefab;

    MapTileMatrix _mapTileMatrix;
    SaveData _saveData;
    Common _common;
    CardData _cardData;
    List<RoomUIcontroller> _rooms = new List<RoomUIcontroller>();

    // MapTileMatrix.Start loads through loadStringArrays, so the lookups run in Awake.
    void Awake()
    {
        _mapTileMatrix = gameObject.GetComponentInChildren<MapTileMatrix>();
        _saveData = gameObject.GetComponent<SaveData>();
        _common = gameObject.GetComponent<Common>();
        _cardData = GameObject.Find("DataObject").GetComponent<CardData>();
        // The 0.05 s wait lets MapTileMatrix.Start finish loading before setMap reads its arrays.
        StartCoroutine("waitAndSetStart", 0.05f);
    }
    IEnumerator waitAndSetStart(float time)
    {
        yield return new WaitForSeconds(time);
        setMap();
    }
    // Raises the start tile's neighbours (or the saved tiles) and puts a room on each raised tile.
    void setMap()
    {
        _mapTileMatrix.SearchTargetNumberPosition(2);
        _mapTileMatrix.makeWalls();
        _mapTileMatrix.appearTiles();
        int[] _appear = _mapTileMatrix.GetAppearArray();
        for (int i = 0; i < _appear.Length; i++)
        {
            // The appear array is flat, so arrayToMatrix turns index i into the tile's matrix
            // position.
            if (_appear[i] == 1)
            {
                Vector2 mx = _mapTileMatrix.arrayToMatrix(i);
                GameObject _roomObject = _common.InstantObject(_roomPrefab, getTile(mx), new Vector3(0, 0, -0.4f));
                _roomObject.name = "roomButton";
                RoomUIcontroller _room = _roomObject.GetComponent<RoomUIcontroller>();
                // roomNumber is the room's index in _rooms, so the third raised tile gets 2.
                _room.roomNumber = _rooms.Count;
                _room.mx = mx;
                _rooms.Add(_room);
            }
        }
        // Both arrays are written, then OnSave commits them together.
        _saveData.saveData("mapMatrixArrays", _mapTileMatrix.saveArrayToString(_mapTileMatrix.GetMatrixArray()));
        _saveData.saveData("mapAppearArrays", _mapTileMatrix.saveArrayToString(_appear));
        _saveData.OnSave();
        _gameState = "standby";
    }

    Transform getTile(Vector2 mx)
    {
        // Tiles are children named by their array index, so Find returns null if no tile has that
        // index.
        return _mapTileMatrix.transform.Find(_mapTileMatrix.matrixToArray(mx).ToString());
    }

    // null when nothing is saved, which MapTileMatrix takes as a fresh map.
    public string loadStringArrays(string _key)
    {
        return _saveData.loadDataByString(_key, null);
    }

    public List<int> decomposeStringToList(string _str)
    {
        List<int> _list = new List<int>();
        // For example, "3#5" gives [3, 5]; an empty or non-numeric piece makes int.Parse throw.
        string[] _split = _str.Split('#');
        for (int i = 0; i < _split.Length; i++)
        {
            _list.Add(int.Parse(_split[i]));
        }
        return _list;
    }

    public GameObject searchPawnFromMx(Vector2 mx)
    {
        // Only direct children are checked, and those without a PawnController are skipped; the
        // first match is returned.
        for (int i = 0; i < transform.childCount; i++)
        {
            PawnController _p = transform.GetChild(i).GetComponent<PawnController>();
            if (_p != null && _p.pawnMx == mx)
            {
                return _p.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Puts the room's pawn on its tile, hands the room's deck to the pawn's DeckManager and saves
    /// every room's deck, '#'-joined in roomNumber order, as "roomDeckList" for the Battle scene.
    /// </summary>
    public void setPawnFromRoom(int _cardNumber, GameObject _room, Vector2 mx)
    {
        Vector3 _pos = getTile(mx).localPosition;
        // The pawn keeps the tile's x and y but uses its own z.
        _pos.z = -0.3f;
        GameObject _pawnObject = _common.InstantObject(_pawnPrefab, transform, _pos);
        PawnController _p = _pawnObject.GetComponent<PawnController>();
        _p.characterType = 3;
        _p._cardNumber = _cardNumber;
        _p.setPawnMx(mx);
        _p.isRoom = _room.GetComponent<RoomUIcontroller>();

        DeckManager _deck = _pawnObject.GetComponent<DeckManager>();
        _deck.roomNumber = _p.isRoom.roomNumber;
        _deck.mx = mx;
        _deck._cardDeck = _p.isRoom._cardDeck;
        _deck.setDeck(true);

        string _list = "";
        for (int i = 0; i < _rooms.Count; i++)
        {
            // With two rooms whose strings are A and B, the saved value is "A#B".
            if (i > 0) _list += "#";
            _list += _rooms[i].roomDeckString;
        }
        _saveData.saveData("roomDeckList", _list);
        _saveData.OnSave();
        // OnStart runs only after the pawn's position, room and deck are set.
        _p.OnStart();
    }

    public void buttonFalse()
    {
        _gameState = "busy";
    }

    public void popupDetail(int _cardNumber, int roomNumber, Vector2 mx, GameObject _pawn)
    {
        // The room number is saved and committed before the popup appears.
        _saveData.saveData("selectedRoomID", roomNumber.ToString());
        _saveData.OnSave();
        GameObject _detail = _common.InstantObject(_detailPrefab, getTile(mx), new Vector3(0, 0, -0.6f));
        _detail.name = "popupDetail";
        _detail.transform.Find("name").GetComponent<UILabel>().text = _cardData.GetName(_cardNumber);
        _detail.transform.Find("text").GetComponent<UILabel>().text = _cardData.GetSkillText(_cardNumber);
    }
}
