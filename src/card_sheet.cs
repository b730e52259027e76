/*
 * Holds the card table as a ScriptableObject: each Param row carries a card's cost, combat, timing
 * and presentation values, plus a name and skill text for each language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class card_sheet : ScriptableObject
{
  public List<Param> param = new List<Param>();
  [Serializable]
  public class Param
  {
    public int number;
    public string name;
    public string type;
    public string groupType;
    public bool beMaster;
    public int mana;
    public int weight;
    public int HP;
    public int masterHP;
    public int power;
    public int price;
    public int score;
    public string shootType;
    public float shootSpeed;
    public int knockBackPos;
    public string attackType;
    public int stack;
    public int range;
    public int move;
    public int shield;
    public int deployTime;
    public string buffType;
    public bool is2x;
    public float actionDelay;
    public int actionCount;
    public int deadAbility;
    /// <summary>
    /// The only array column; a Param created in code starts with this field null, while one loaded
    /// by Unity gets an empty array when no values are stored.
    /// </summary>
    public int[] skill;
    public string skillName1;
    public string skillName2;
    public string skillName3;
    public string assetName;
    public string rollType;
    public string illustName;
    public string trueName;
    public string skillName;
    public string skillText;
    public string name2;
    public string attackSE;
    public float shootHeight;
    public int attackMoveRange;

        /// <summary>
        /// Each language adds both a name field and a skill-text field, so supporting another
        /// language means adding a matching pair here.
        /// </summary>
        public string nameJP;
        public string skillTextJP;
        public string nameCH1;
        public string skillTextCH1;
        public string nameCH2;
        public string skillTextCH2;
        public string nameDE;
        public string skillTextDE;
        public string nameFR;
        public string skillTextFR;

    }
}
