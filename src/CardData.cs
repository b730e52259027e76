using UnityEngine;

public class CardData : MonoBehaviour
{
    // The card number is the row index of the card table.
    card_sheet _sheet;

    void Awake()
    {
        _sheet = Resources.Load("Data/card_sheet") as card_sheet;
    }

    public int GetCount(){
        return _sheet.param.Count;
    }

    public string GetName(int _num){
        return _sheet.param[_num].name;
    }

    public string GetNameJP(int _num){
        return _sheet.param[_num].nameJP;
    }

    public string GetNameCH1(int _num){
        return _sheet.param[_num].nameCH1;
    }

    public string GetNameCH2(int _num){
        return _sheet.param[_num].nameCH2;
    }

    public string GetNameDE(int _num){
        return _sheet.param[_num].nameDE;
    }

    public string GetNameFR(int _num){
        return _sheet.param[_num].nameFR;
    }

    public string GetSkillText(int _num){
        return _sheet.param[_num].skillText;
    }

    public string GetSkillTextJP(int _num){
        return _sheet.param[_num].skillTextJP;
    }

    public string GetSkillTextCH1(int _num){
        return _sheet.param[_num].skillTextCH1;
    }

    public string GetSkillTextCH2(int _num){
        return _sheet.param[_num].skillTextCH2;
    }

    public string GetSkillTextDE(int _num){
        return _sheet.param[_num].skillTextDE;
    }

    public string GetSkillTextFR(int _num){
        return _sheet.param[_num].skillTextFR;
    }

    public string GetTrueName(int _num){
        return _sheet.param[_num].trueName;
    }

    public string GetType(int _num){
        return _sheet.param[_num].type;
    }

    public string GetGroupType(int _num){
        return _sheet.param[_num].groupType;
    }

    public bool GetBeMaster(int _num){
        return _sheet.param[_num].beMaster;
    }

    public int GetMana(int _num){
        return _sheet.param[_num].mana;
    }

    public int GetWeight(int _num){
        return _sheet.param[_num].weight;
    }

    public int GetHP(int _num){
        return _sheet.param[_num].HP;
    }

    public int GetMasterHP(int _num){
        return _sheet.param[_num].masterHP;
    }

    public int GetPower(int _num){
        return _sheet.param[_num].power;
    }

    public int GetPrice(int _num){
        return _sheet.param[_num].price;
    }

    public int GetScore(int _num){
        return _sheet.param[_num].score;
    }

    public string GetShootType(int _num){
        return _sheet.param[_num].shootType;
    }

    public float GetShootSpeed(int _num){
        return _sheet.param[_num].shootSpeed;
    }

    public float GetShootHeight(int _num){
        return _sheet.param[_num].shootHeight;
    }

    public int GetStack(int _num){
        return _sheet.param[_num].stack;
    }

    public int GetRange(int _num){
        return _sheet.param[_num].range;
    }

    public int GetMove(int _num){
        return _sheet.param[_num].move;
    }

    public int GetPhysicalShield(int _num){
        return _sheet.param[_num].shield;
    }

    public int GetDeployTime(int _num){
        return _sheet.param[_num].deployTime;
    }

    public string GetBuffType(int _num){
        return _sheet.param[_num].buffType;
    }

    public bool GetIs2x(int _num){
        return _sheet.param[_num].is2x;
    }

    public float GetActionDelay(int _num){
        return _sheet.param[_num].actionDelay;
    }

    public int GetActionCount(int _num){
        return _sheet.param[_num].actionCount;
    }

    public int GetDeathAbility(int _num){
        return _sheet.param[_num].deadAbility;
    }

    public int[] GetSkillList(int _num){
        return _sheet.param[_num].skill;
    }

    public string GetAssetName(int _num){
        return _sheet.param[_num].assetName;
    }

    public string GetRollType(int _num){
        return _sheet.param[_num].rollType;
    }

    public string GetIllustName(int _num){
        return _sheet.param[_num].illustName;
    }

    public string GetAttackSE(int _num){
        return _sheet.param[_num].attackSE;
    }

    public int GetAttackMoveRange(int _num){
        return _sheet.param[_num].attackMoveRange;
    }
}
