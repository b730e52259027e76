/*
 * Gives parameterless public methods that each pass one fixed value to one check on the assigned
 * Achievement component, so any achievement path can be fired with a preset input; no state is
 * kept here.
 */
using UnityEngine;

public class AchievementTest : MonoBehaviour
{
    /// <summary>
    /// Every method below calls through this reference, so it must be assigned before any of them
    /// runs.
    /// </summary>
    public Achievement _achieve;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void DeleteAchievements()
    {
        _achieve.DeleteAllAchivements();
    }

    public void SetWinCount()
    {
        _achieve.WinCount(1);
    }

    public void SetDamage10()
    {
        _achieve.Damage10Check(10);
    }

    public void SetGameClearCount()
    {
        _achieve.GameClearCountCheck(1);
    }

    public void SetCollectMasterCount()
    {
        _achieve.CollectMasterCount(1);
    }

    public void SetDefeatTurnCount()
    {
        _achieve.DefeatTurnCount(1);
    }

    public void SetWinMasterHP()
    {
        print("SetWinMasterHP");

        _achieve.WinMasterHP(1);
    }

    public void SetUsePawnCount()
    {
        _achieve.UsePawnCountCheck(0);
    }

    public void SetMaxShieldPower()
    {
        _achieve.MaxShieldPowerCheck(10);
    }

    public void SetGetDamageCount()
    {
        _achieve.GetDamageCountCheck(0);
    }

    public void SetFarmerClearCount()
    {
        // This is the only check here that is called without an argument.
        _achieve.FarmerClearCountCheck();
    }

    public void SetTotalCoinCount()
    {
        _achieve.TotslCoinCountCheck(100000);
    }

    public void SetTotalDefeatPawnCount()
    {
        _achieve.TotslDefeatPawnCountCheck(100);
    }
    // Update is called once per frame
    void Update()
    {
    }
}
