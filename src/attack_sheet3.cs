/*
 * Stores attack rows grouped into named sheets rather than one flat list: each Sheet pairs a name
 * with its own row list, and Unity serializes both levels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class attack_sheet3 : ScriptableObject
{
  /// <summary>
  /// Nothing checks that sheet names are unique, so two sheets may share a name.
  /// </summary>
  public List<Sheet> sheets = new List<Sheet>();
  [Serializable]
  public class Sheet
  {
    public string name = string.Empty;
    public List<Param> list = new List<Param>();
  }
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
