/*
 * Reports game events to Steam user stats: Start only logs whether the Steam manager came up, and
 * each public method writes named stats and then calls StoreStats to upload them. Most methods
 * write the flag value 1 once a threshold is met, win and clear counts are written as given, and
 * SetDamageCount keeps a running total that starts from Steam's stored value.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.UI;



public class Achievement : MonoBehaviour
{

    private SteamStatsAndAchievements m_StatsAndAchievements;
    int _damage;

    // Start is called before the first frame update
    void Start()
    {

		if (SteamManager.Initialized)
		{
			Debug.Log( string.Format( "Steamの初期化成功, AppID : {0}", SteamUtils.GetAppID() ) );
			string playerName = SteamFriends.GetPersonaName();
			Debug.Log ("playerName "+playerName);
		}
		else
		{
			Debug.Log( "Steamの初期化失敗" );
		}
    }

    public void WinCount(int _count)
    {
        // The caller supplies the whole count; nothing is added to it here.
        SteamUserStats.SetStat("winCount", _count);
        SteamUserStats.StoreStats();
    }

    public void DefeatTurnCount(int _turn)
    {
        // Turn 2 sets the flag; turn 3 leaves the stat alone and nothing is stored.
        if (_turn <= 2)
        {
            SteamUserStats.SetStat("defeatTurnCount", 1);
            SteamUserStats.StoreStats();
        }
    }

    public void TotslCoinCountCheck(int _coin)
    {
        if (_coin >= 100000)
        {
            SteamUserStats.SetStat("totalCoinCount", 1);
            SteamUserStats.StoreStats();
        }
    }

    public void TotslDefeatPawnCountCheck(int _pawnCount)
    {
        if (_pawnCount >= 100)
        {
            SteamUserStats.SetStat("totalDefeatPawnCount", 1);
            SteamUserStats.StoreStats();
        }
    }

    public void FarmerClearCountCheck()
    {
        SteamUserStats.SetStat("farmerClearCount", 1);
        SteamUserStats.StoreStats();
    }

    public void GetDamageCountCheck(int _damage)
    {
        if (_damage == 0)
        {
            SteamUserStats.SetStat("getDamageCount", 1);
            SteamUserStats.StoreStats();
        }
    }

    public void MaxShieldPowerCheck(int _shieldPower)
    {
        if (_shieldPower >= 10)
        {
            SteamUserStats.SetStat("maxShieldPower", 1);
            SteamUserStats.StoreStats();
        }
    }

    public void WinMasterHP(int _HP)
    {
        if (_HP <= 1)
        {
            SteamUserStats.SetStat("winMasterHP", 1);
            SteamUserStats.StoreStats();
        }
    }

    public void UsePawnCountCheck(int _useCount)
    {
        if (_useCount == 0)
        {
            SteamUserStats.SetStat("usePawnCount", 1);
            SteamUserStats.StoreStats();
        }
    }

    public void CollectMasterCount(int _collectCount)
    {
        // Sets the stat and unlocks both achievements whatever count is passed, then reads the
        // stat back and prints it.
        SteamUserStats.SetStat("collectMasterPawn", 1);
        SteamUserStats.SetAchievement("collectMasterPawn");
        SteamUserStats.SetAchievement("collectMasterCount");
        SteamUserStats.StoreStats();
        int _value = 0;
        SteamUserStats.GetStat("collectMasterPawn", out _value);
        print("_value " + _value);
    }

    public void GameClearCountCheck(int _clearCount)
    {
        SteamUserStats.SetStat("gameClearCount", _clearCount);
        SteamUserStats.StoreStats();
    }

    public void Damage10Check(int _dam)
    {
        // A damage of 15 sets only damage10, and 25 sets both; stats are stored even when neither
        // threshold is met.
        if (_dam >= 10)
        {
            SteamUserStats.SetStat("damage10", 1);
        }

        if (_dam >= 20)
        {
            SteamUserStats.SetStat("damage20", 1);
        }

        SteamUserStats.StoreStats();
    }


	public void DeleteAllAchivements()
	{
        // Passing true clears achievements as well as stats, and the request afterwards reloads
        // the reset values from Steam.
        SteamUserStats.ResetAllStats(true);
        SteamUserStats.RequestCurrentStats();
    }

    public void SetDamageCount() {
        // The first count of an instance goes on from the value Steam already holds.
        if (_damage == 0) SteamUserStats.GetStat("maxDamageCount", out _damage);
        // Example: if Steam holds 5, the first call reads 5 and writes 6, and later calls count on
        // from the cached value without reading again.
        _damage++;
        print("_damage " + _damage);
        SteamUserStats.SetStat("maxDamageCount", _damage);
        bool bSuccess = SteamUserStats.StoreStats();
        print("bSuccess " + bSuccess);
    }


    // Update is called once per frame
    void Update()
    {
    }
}
