/*
 * Loads the attack_sheet asset from Resources in Awake, then answers each query by reading one
 * column of the row at that skill number in the sheet's param list. Note that GetAttackRange
 * returns rangeType, not range.
 */
using UnityEngine;

public class SkillData : MonoBehaviour
{
    // The skill number is the row index of the skill table.
    attack_sheet _sheet;

    void Awake()
    {
        // Resources.Load gives null when nothing is at the path, and the as cast gives null for an
        // asset of another type. Either way every getter then throws, as do calls made before
        // Awake.
        _sheet = Resources.Load("Data/attack_sheet") as attack_sheet;
    }

    public int GetCount(){
        return _sheet.param.Count;
    }

    public string GetName(int _num){
        return _sheet.param[_num].name;
    }

    public string GetDamageType(int _num){
        return _sheet.param[_num].damageType;
    }

    public string GetCardType(int _num){
        return _sheet.param[_num].cardType;
    }

    public int GetMinPower(int _num){
        return _sheet.param[_num].minPower;
    }

    public int GetRange(int _num){
        return _sheet.param[_num].range;
    }

    public string GetAttackRange(int _num){
        return _sheet.param[_num].rangeType;
    }

    public string GetRangeAreaType(int _num){
        return _sheet.param[_num].rangeAreaType;
    }

    public int GetAreaRange(int _num){
        return _sheet.param[_num].areaRange;
    }

    public int GetStanTurn(int _num){
        return _sheet.param[_num].stan;
    }
}
