/*
 * Another flat attack table whose Param has the same thirteen columns as attack_sheet but is a
 * separate nested type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class attack_sheet4 : ScriptableObject
{
  public List<Param> param = new List<Param>();
  [Serializable]
  public class Param
  {
    public int number;
    public string name;
    public string weaponType;
    public string damageType;
    public string cardType;
    public string animeName;
    public int minPower;
    public int range;
    public string rangeType;
    public string rangeAreaType;
    public int areaRange;
    public int stan;
    public int isEach;
  }
}
