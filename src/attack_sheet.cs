/*
 * Holds a table of attack rows as a ScriptableObject asset, with one Param per row and each column
 * as a field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class attack_sheet : ScriptableObject
{
  public List<Param> param = new List<Param>();
  /// <summary>
  /// Without this attribute Unity would not save the rows inside the param list.
  /// </summary>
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
