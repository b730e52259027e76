using UnityEngine;
using DG.Tweening;

/// <summary>
/// The title menu's input and the map path: the path chips from the box to the boss, the katana
/// prompt that starts a battle, the bag state and the exit pull-down.
/// </summary>
public class MenuController : MonoBehaviour
{
    public string bagState;
    public bool enableTap;
    public bool isEnable;

    // One tile for the player's start and one for each of the 8 opponents; tile 0 is the boss.
    public int totalTileNumber = 9;
    public Vector3[] tileVectorArray;
    public GameObject _chipPrefab;
    public Transform _chipContainer;

    public Transform _exitMenu;

    RockManager _rockManager;
    SaveData _saveData;
    Transform _katana;
    Vector2 _tapPos;
    bool isKatanaTap;

    // Awake, because RockManager.Start calls setKatana on this object.
    void Awake()
    {
        _rockManager = GetComponent<RockManager>();
        _saveData = GetComponent<SaveData>();
    }

    /// <summary>
    /// Masters unlocked besides the first one, read from the saved unlock list.
    /// </summary>
    public int masterUnlockCount
    {
        get { return _saveData.decomposeLoadData(_saveData.loadDataByString("masterUnlockList", "0")).Count - 1; }
    }

    // The blade, found while the katana is still shown at Start.
    public void setKatana()
    {
        _katana = GameObject.Find("katanaContainer/katana1/katana").transform;
    }

    // Called when the bag opens and again when it closes.
    public void setIsMasterSelect()
    {
        enableTap = false;
    }

    public void setEnableTap()
    {
        enableTap = true;
    }

    public void enabledTapFalse()
    {
        enableTap = false;
    }

    public void enabledFalseMenu()
    {
        isEnable = false;
        enableTap = false;
    }

    public void closeBagAnimation()
    {
        _rockManager._gameState = "menu";
    }

    public void masterSelectClose()
    {
        _rockManager._masterSelectView.gameObject.SetActive(false);
        _rockManager._dioramaBackButon.gameObject.SetActive(false);
    }

    public void closeBagAndButtonAppear()
    {
        closeBagAnimation();
        _rockManager._bagButton.SetActive(true);
        _rockManager.game_startButtonOn();
    }

    /// <summary>
    /// The master shown in the bag is unlocked (isUnlock) or chosen, as its buttons do.
    /// </summary>
    public void masterSelectApply(bool isUnlock, GameObject _button)
    {
        if (isUnlock)
        {
            _rockManager._masterSelectView.GetComponentInChildren<MasterUnlockButton>(true).OnTap();
        }
        else
        {
            _rockManager._masterSelectView.GetComponentInChildren<MasterConfirmButton>(true).OnTap();
        }
    }

    public void resetCoins()
    {
        _rockManager.useCoin(_rockManager.GetCoin());
    }

    public void openBoxByButton()
    {
        _rockManager.openBox();
        // The path is laid when the box has moved aside.
        Invoke("makeTiles", 0.8f);
    }

    void makeTiles()
    {
        makeTileVectorArray();
        for (int i = 0; i < totalTileNumber; i++)
        {
            Transform _chip = makeChip(i);
            Vector3 _scale = _chip.localScale;
            _chip.localScale = Vector3.zero;
            // The chips pop up one after another from the player's end to the boss.
            _chip.DOScale(_scale, 0.2f).SetDelay((totalTileNumber - 1 - i) * 0.05f).SetEase(Ease.OutBack);
        }
        Invoke("setMasters", totalTileNumber * 0.05f + 0.2f);
    }

    /// <summary>
    /// The path at once, for a run resumed at its saved battle count.
    /// </summary>
    public void makeTilesShort()
    {
        makeTileVectorArray();
        for (int i = 0; i < totalTileNumber; i++)
        {
            makeChip(i);
        }
        setMasters();
    }

    // The path winds from side to side, from the player's start (the last tile) up to the boss.
    void makeTileVectorArray()
    {
        tileVectorArray = new Vector3[totalTileNumber];
        for (int i = 0; i < totalTileNumber; i++)
        {
            tileVectorArray[i] = new Vector3((i % 2) * 0.5f, totalTileNumber - 1 - i, 0f);
        }
    }

    Transform makeChip(int i)
    {
        GameObject _chip = Instantiate(_chipPrefab);
        _chip.transform.parent = _chipContainer;
        _chip.transform.localPosition = tileVectorArray[i];
        return _chip.transform;
    }

    void setMasters()
    {
        _rockManager.setMasters2(tileVectorArray);
        _rockManager.setMasters(tileVectorArray);
    }

    public void destroyChips()
    {
        foreach (Transform _chip in _chipContainer)
        {
            Destroy(_chip.gameObject);
        }
    }

    public void pullExitMenu(float _pos)
    {
        _exitMenu.DOLocalMoveY(_pos, 0.3f).SetEase(Ease.OutBack);
    }

    public void pullExitStick()
    {
        _rockManager.isPullDown = true;
    }

    public void setTapPosition(Vector2 _pos)
    {
        _tapPos = _pos;
    }

    /// <summary>
    /// On the map a press near the katana grips it.
    /// </summary>
    public void tapPosition(Vector2 _pos)
    {
        if (_rockManager._gameState == "mapView" && isEnable && enableTap)
        {
            Vector2 _katanaPos = _rockManager.GetCamera().WorldToScreenPoint(_katana.position);
            isKatanaTap = Vector2.Distance(_pos, _katanaPos) < Screen.height * 0.2f;
        }
    }

    // Drags move nothing on the menu or the map.
    public void movePosition(Vector2 _pos)
    {
    }

    /// <summary>
    /// Releasing the gripped katana draws it and starts the battle; a pull down on the exit returns
    /// to the menu.
    /// </summary>
    public void releasePosition(Vector2 _pos)
    {
        if (_rockManager.isPullDown)
        {
            _rockManager.isPullDown = false;
            if (_pos.y < _tapPos.y)
            {
                _rockManager.gotoState = "Menu";
                _rockManager.closeTitle();
            }
        }
        else if (isKatanaTap)
        {
            isKatanaTap = false;
            battleStart();
        }
    }

    /// <summary>
    /// The katana drawn or the start button pressed, once the katana is in place: the battle starts.
    /// </summary>
    public void battleStart()
    {
        if (enableTap)
        {
            enableTap = false;
            _rockManager.BattleStartButtonOff();
            _rockManager.BattleStart();
        }
    }
}
