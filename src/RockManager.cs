/*
 * Holds the state of the RockManager component: prefab arrays and single prefabs, cameras, lights,
 * UI, particle and animation handles, and the counters, flags and lists for turns, actions, decks,
 * mana and rewards. Public fields and fields marked SerializeField are serialized by Unity, so
 * values saved in a scene or prefab replace the initializers written here. Every other private
 * field is not serialized and starts at its initializer or at the type default (null, 0, false,
 * zero vector).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public partial class RockManager : MonoBehaviour
{
    /// <summary>
    /// These public counters start at zero in code, but because they are serialized, a value stored
    /// on the component in the scene is loaded over the initializer when the object is created.
    /// </summary>
    public int instantBattleRound = 0;
    public int sceneCount = 0;
    [SerializeField] public int gameBattleCount = 0;
    /// <summary>
    /// Both state strings and _turnStatus start as "" rather than null, so a string comparison on
    /// them sees an empty value until something assigns them.
    /// </summary>
    public string globalGameState = "";
    public bool battleEnd = false;
    public string _turnStatus = "";
    public string _gameState = "";
    /// <summary>
    /// Private yet serialized, so the Inspector can edit these two while other classes cannot reach
    /// them. Unity stores a null serialized string as empty, so SceneName reads "" after
    /// deserialization despite the null initializer.
    /// </summary>
    [SerializeField] int gameSpeed = 0;
    [SerializeField] string SceneName = null;
    /// <summary>
    /// Not serialized, so it stays null until code in this class assigns it.
    /// </summary>
    CardManager _cardManagerAlly;



    /// <summary>
    /// Unity deserializes an unassigned public array as an empty array, not null, so reading its
    /// Length is valid even when nothing is set in the Inspector.
    /// </summary>
    public GameObject[] _rockPrefab;
    public GameObject[] _rockPrefabMap;
    public GameObject _pawnPrefab;
    public GameObject _pawn2xPrefab;
    public GameObject hitPrefab;
    public GameObject smokePrefab;
    /// <summary>
    /// The explicit null initializers here have no lasting effect: as public object references
    /// these take their Inspector assignment and stay null only if none is made.
    /// </summary>
    public GameObject _rockPrefabMapVew = null;
    public GameObject _rockFragmentSmall = null;
    public GameObject _rockFragmentMidium = null;
    public GameObject _rockFragmentLarge = null;
    public GameObject _rockFragmentDead = null;
    public GameObject card3D;

    /// <summary>
    /// Private and unserialized, so both vectors are (0,0,0) until code stores the camera's
    /// starting values.
    /// </summary>
    Vector3 defaultCameraEulerAngles;
    Vector3 defaultCameraPosition;

    RockTileMatrix _matrixTile;
    public int MasterHP = 0;
    Camera _camera = null;
    Camera _cameraUI = null;
    Camera _camera2 = null;
    CameraController _cameraController = null;
    private int _counter = 0;
    /// <summary>
    /// new Vector2() is (0,0), the same as the default, and the Inspector can overwrite it.
    /// </summary>
    public Vector2 screenVector = new Vector2();

    Transform _InstantStage = null;
    Transform _Stage = null;
    GameObject _rockContainer = null;
    Transform _mapRockContainer = null;

    Vector3 defaultPosition;
    Vector3 movedPosition;

    /// <summary>
    /// A LayerMask is a bit set of layers. An unset mask is 0, which matches no layer at all.
    /// </summary>
    public LayerMask IgnoreLayerMask;
    public LayerMask IgnoreLayerMask2;
    bool isDrag = false;
    public bool isCardDrag = false;
    PawnController _dragObj;
    PawnController _prevDragObj = null;
    public Card _cardObj = null;
    public GameObject _nowDeck = null;
    GameObject _opponentDeck = null;
    /// <summary>
    /// Serialized, so Unity supplies an empty list even with no Inspector entries. _enemyUseDeck is
    /// not serialized and stays null until a list is assigned.
    /// </summary>
    [SerializeField] List<int> _enemyStockDeck;
    List<int> _enemyUseDeck;
    public GameObject _playerPrefab;
    public GameObject _enemyPrefab;
    public GameObject _blackOutPrefab;
    public GameObject _skillButtonPrefab;
    public GameObject _player;
    GameObject _enemy;
    GameObject _blackOut;
    public GameObject _UI;
    /// <summary>
    /// Two serialized arrays of 2D positions, empty unless filled in the Inspector. Their lengths
    /// are independent of each other.
    /// </summary>
    public Vector2[] _playerDefaultPosition;
    public Vector2[] _enemyDefaultPosition;
    RockTapController _tapController;
    ManaManager _manaManager;
    public ResourceContainer _resource;
    GameObject _gesture;

    public int _turnType = 0;
    public bool isGameOver = false;

    public GameObject _attackPlayer;
    public GameObject _damagedPlayer;
    public Vector2 screenOffset = new Vector2();
    /// <summary>
    /// Starts as an empty list, and the serialized contents from the scene replace it at load.
    /// </summary>
    public List<Vector2> startPosition = new List<Vector2>();
    int backUpHP = 0;
    GameObject eventWindow = null;
    GameObject blankWindow = null;
    public int _allyActionCountMax;
    public int _allyActionCount = 0;
    public int _enemyActionCountMax;
    public int _enemyActionCount = 0;
    public GameObject[] _enemiesPrefab;
    public GameObject[] _alliesPrefab;
    public GameObject turnBannerPrefab;
    GameObject turnBanner;
    Vector2 prevMx;
    /// <summary>
    /// Private and unserialized, so this empty list is the real starting value and is never null at
    /// creation.
    /// </summary>
    List<Vector2> _safeArray = new List<Vector2>();
    int playerCorner;
    int enemySide;
    int[] enemyEncountArray;
    int[] enemyEncountArray2;
    string[] enemyTypeArray;
    int[] enemyEncountTypeArray;
    string[] skillSetArray;
    /// <summary>
    /// Neither field is serialized, so 0.2 and 50 are fixed starting values that only code
    /// assignments can change.
    /// </summary>
    float _skillButtonOffset = 0.2f;
    float _skillButtonMargin = 50;

    public int _manaStone = 0;
    public int _manaTurnSupplyCount = 0;
    public float _attackDelayTime;
    public int itemSlotMax;
    public int _lightGage = 0;
    UIFilledSprite _lightGageSprite;
    public int _sight = 0;
    bool isTapOK = false;
    int nowTileNumberBackup;
    bool endJumpFlag = false;
    /// <summary>
    /// jumpCounter starts at 1 while enemyCounter starts at 0, so the two cannot be treated as
    /// sharing a base.
    /// </summary>
    int jumpCounter = 1;
    int enemyCounter = 0;

    public int enemyMoveCount = 0;
    UILabel _displayDice;

    List<PawnController> enemyList;
    GameObject _InfowWindow;

    public GameObject _cardContainer;
    public GameObject _cardContainer2;
    GameObject selectCardContainer;
    GameObject rewardCardContainer;
    GameObject stockCardContainer;

    public int pawnCounter = 0;

    /// <summary>
    /// Starts at -1 instead of 0, so a test against 0 or any non-negative ID does not match until
    /// it is assigned.
    /// </summary>
    public int movableID = -1;

    Common _common;
    TurnCover _turnCover;

    PawnController _targeting = null;

    /// <summary>
    /// turnCount is public and starts at 1, while the private turnCount2 starts at 0, so the two
    /// differ by one from the start.
    /// </summary>
    public int turnCount = 1;
    int turnCount2 = 0;
    int turnSupply = 0;
    public int selectSkillID = 0;
    SkillData _skillData;
    CardData _cardData;
    LocalizeData _localizeData;

    private Transform _PartyStage;
    private Transform _button;
    SaveData _saveData;
    List<string> _saveDataList;
    List<PawnController> selectedPartyList;
    List<string> _partyString;
    public PawnController _nowTurnPawn = null;

    PawnController _targetObj;

    public bool debugMode = false;

    int characterRandomMaxNumber;

    Vector3 infoWindowDefault;
    public bool isSlidingInfo = false;
    public bool skillActivate = false;
    public bool isDamaged = false;
    public PawnController infoPawn = null;
    public PawnController attackerPawn = null;
    public Vector2 _offset;
    public int pawnOffsetY = 0;
    private Transform _EnemyStage;
    int enemyLeader = 0;
    Vector3 basePosition;
    private int winCount = 0;
    private int loseCount = 0;
    private UILabel _turnScore = null;
    Vector2 lastPoint;

    Vector3 defaultCardPosition;
    bool isLongTap = false;
    Transform _UIPanel;

    /// <summary>
    /// These particle and transform handles are unserialized, so each is null until code looks it
    /// up and stores it.
    /// </summary>
    ParticleSystem _torch1;
    ParticleSystem _torch2;
    Transform _3DStage;
    float flyZ;

    int startPawnNumber;
    bool isSwing = false;
    PawnController nowGrabPawn = null;
    PawnController previousGrabPawn = null;
    EvaluationMap _evaluationMap;
    public List<int> _weightDeck;

    UILabel _costAverage;
    GameObject costAverage;
    int costCount = 0;
    float aveCost;

    Transform BG;
    Animation _endBannerAnimation;
    Animation _endBannerAnimationEnemy;
    public bool isTurnBannerAutoEnd = false;
    public bool isTurnBannerManualEnd = false;
    StoneManager _stoneManager;

    int _manaTurnCount = 0;

    /// <summary>
    /// Two fields of the same type, both null until assigned, so each must be set before use.
    /// </summary>
    AIManager _AIM1;
    AIManager _AIM2;
    Transform _appearance;
    Animation _appearanceAnimation;


    int enemyNum;

    /// <summary>
    /// The type names here are fully qualified. TMPro types are named in full because the file has
    /// no using for TMPro.
    /// </summary>
    UnityEngine.UI.Image _rewardBackground;
    TMPro.TextMeshProUGUI _rewardText;

    WinPanelAnimation _winPanelAnimation;

    UILabel _endBannerText;
    public bool isNextMasterComing = false;
    public bool isNextMasterWaiting = false;

    PawnController _chestObj;
    bool isMasterDead = false;

    /// <summary>
    /// Eight ParticleSystem handles and six Animation handles follow. None is serialized, so each
    /// is null until assigned.
    /// </summary>
    CardGuide _cardGuideScript;
    ParticleSystem _attackEffect;
    ParticleSystem _shieldEffect;
    ParticleSystem _yellowEffect;
    ParticleSystem _lightningEffect;
    ParticleSystem _flameEffect;
    ParticleSystem _attackDownEffect;
    ParticleSystem _smokeEffect;
    ParticleSystem _buildupEffect;

    Animation _wakeUpEffect;
    Animation _attackUpEffect;
    Animation _shieldUpEffect;
    Animation _freezeEffect;
    Animation _poisonEffect;
    Animation _drawCardEffect;
    GameObject _startBox;

    GameObject _startBox0;
    GameObject _startBoxUI;

    int startTileCounter = 0;
    List<Transform> tilePositionContainer;
    SelectedMaster _selectedMaster;
    GameObject _pauseButton;
    Transform _bag;

    GameObject _selectMasterButton;

    Animation _startBattleBelt;
    public TurnEndButton _turnEndButton;

    Transform _endBanner = null;
    Transform _masterContainer = null;

    ParticleSystem _leaf1;
    ParticleSystem _leaf2;

    /// <summary>
    /// The only string field here with a non-empty initializer. It is public, so a scene value can
    /// replace "select".
    /// </summary>
    public string gotoState = "select";
    PawnController mapMaster;
    Transform _katana;
    Animation _katanaAnim;
    MenuController _menu;
    GameObject _background0;
    GameObject _background1;
    GameObject _glassScreen = null;

    GameObject _cameraMasterSelect;
 
    List<int> _masterDeck;
    Transform _masterDeckContainer = null;

    PawnController breakMaster;
    PawnController enemyBoss;
    Vector3 katanaPosDifference1;
    Vector3 katanaPosDifference2;

    Transform _progressContainer;
    List<int> _enemyMasterList;

    List<int> _battleRewardList;
    int savedMasterPawn;

    /// <summary>
    /// Three public Light references set in the Inspector. Unassigned they are null.
    /// </summary>
    public Light _dioramaLight;
    public Light _mainLight;
    public Light _mapLight;
    Transform _container3D;
    Transform _objectPoolContainer;

    GameObject _title;
    GameObject _box2;
    GameObject _box2plane;
    Transform _coinContainer;
    Transform _coinStock;
    public GameObject _winPanel;
    Transform _coin;
    TMPro.TextMeshProUGUI _coinText;
    TMPro.TextMeshProUGUI _increaseText;
    /// <summary>
    /// coinCount and increaseCount are unserialized ints starting at 0. coinPos starts at the zero
    /// vector.
    /// </summary>
    Vector3 coinPos;
    int coinCount;
    int increaseCount;
    bool isMasterEnemy;
    Transform _katanaWin;
    Transform _katanaContainer_spot;
    Transform _katanaRot;
    Transform _katanaRot1;
    Animation _katanaAnimation;
    ParticleSystem _winSakura;
    public ParticleSystem _leaf3;
    SEmanager _SEmanager;
    EndTurnBanner _endTurnBanner;
    Transform _cardDetail = null;
    bool isCardToggle = false;
    bool isPawnToggle = false;
    int toggleCount = 0;
    Vector2 cardTogglePosition;
    UILabel _cardDetailText = null;

    bool isHideCard = false;
    bool isTracking = false;
    Vector3 trackDistance;

    /// <summary>
    /// Four separate SoundManager handles, each null until assigned, so each must be set before
    /// use.
    /// </summary>
    SoundManager _BGM;
    SoundManager _SE;
    SoundManager _Jingle;
    SoundManager _SE2;

    public bool isTurnStartMode = false;
    public bool isOneShotSE = false;
    public bool isPullDown = false;
    Vector2 tapPos;
    bool isShake = false;

    ParticleSystem _leafEnd;

    /// <summary>
    /// Vector3.zero matches the default value, so these initializers only make the starting point
    /// explicit.
    /// </summary>
    Vector3 defauPos = Vector3.zero;
    Vector3 diffpos = Vector3.zero;
    Vector3 defaultDragPos = Vector3.zero;

    GameObject _masterCamera;

    Transform _masterBG;
    UILabel _cardDetailName;
    public bool isEnd = false;

    SmartResize _coinUIsize;
    RectTransform _coinTransform;

    /// <summary>
    /// Eight public font references, one per suffix as named. Each is null unless set on the
    /// component.
    /// </summary>
    public UIFont _cardDetail_ja;
    public UIFont _cardDetail_en10;
    public UIFont _cardDetail_en6;
    public UIFont _cardDetail_en8;
    public UIFont _cardDetail_ch1;
    public UIFont _cardDetail_ch2;
    public UIFont _cardDetail_de;
    public UIFont _cardDetail_fr;
    string opponentsTurnText;
    Transform _closeLanguageButton;
    GameObject _languageButton;
    public string defaultLanguage;
    public string _savedLanguage;
    public bool isBeginnerMode = false;
    int totalWinCount = 0;

    Transform speedButton;
    Vector3 speedButtonPos;

    /// <summary>
    /// Public flags default to false, but as serialized fields the scene value wins over the
    /// default.
    /// </summary>
    public bool isMultiMode = false;

    int _opponentTurnType = 0;
    Transform _blueTurnButton;
    Transform _redTurnButton;

    bool tapCancel;

    Transform _coinTr;

    GameObject _updateBanner;
    GameObject _updateBannerButton;
    Canvas _winCanvas;
    GameObject _winUpperCanvas;
    GameObject _winLowerCanvas;
    GameObject _winCamera;
    GameObject _vsButton;
    GameObject _vsButton2;
    GameObject _languageButton2;

    List<int> vsMasterList;
    Vector3 vsPos;
    bool didVsBannerTap = false;

    public TMPro.TextMeshProUGUI _debugText;
    public Transform _T;
    public Canvas _canvas;
    public DeckView _deckView;
    public GameObject _cardGuide;
    public bool isPawnTap;
    public bool isAttackSelectPhase;
    /// <summary>
    /// A Coroutine value is the handle StartCoroutine returns and StopCoroutine accepts. It is null
    /// while none is stored.
    /// </summary>
    Coroutine _activateCoroutine;
    CardManager _rewardCardManager;
    public GameObject _deckViewButton;
    public TitleCover _titleCover;
    public StartButton _startButton;
    public GameObject _bagButton;
    public MasterSelectView _masterSelectView;
    public RectTransform _menuButton;
    public RectTransform _dioramaBackButon;
    public RectTransform _pawnCountWarning;
    DraftManager _draftManager;
    ScrollBar _scrollBar;
    public SettingView _settingView;
    bool isSettings;
    public MainMenu _mainMenuUI;
    GameObject _game_startButton;
    GameObject _abandonRunButton;
    /// <summary>
    /// Both volume floats start at 0 in code, and serialized values loaded from the scene take
    /// their place.
    /// </summary>
    public float MasterBGMvolume;
    public float MasterSEvolume;
    RectTransform _restartWarning;
    string _resolutionRate;
    RectTransform _stockCardsContainer;
    Vector3 katanaCameraPosition;
    GameObject _statusContainer;
    string GameScene;
    Vector3 map_camera_position;
    Vector3 map_camera_rotation;
    GameObject _quitButton;
    Tutorial _tutorial;
    Vector3 lastPosition;
    public PawnController _lastMasterPawn;
    PawnController _winMasterPawn;
    GameObject _clear_back_button;
    TMPro.TextMeshProUGUI _game_clear_text;
    int instantCoinValue;
    /// <summary>
    /// isPause and the other public bools here default to false until the scene or code sets them.
    /// </summary>
    public bool isPause;
    LocalizeManager _localize;
    public GameObject _abandon_cover;
    Achievement _achieve;
    int usePawnCount;
    int totalDamage;
    public TMPro.TextMeshProUGUI pawnCountText;
    public bool isFirstActivation;
    /// <summary>
    /// A legacy UnityEngine.UI.Text, unlike the TextMeshProUGUI fields above. It is null unless set
    /// in the Inspector.
    /// </summary>
    public Text screenText;
}
