/*
 * Same flat attack-row layout as attack_sheet, kept in its own asset type so a second table can be
 * stored and edited separately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class attack_sheet2 : ScriptableObject
{
  /// <summary>
  /// attack_sheet2.Param is its own nested type, so rows from other attack tables cannot be
  /// assigned here.
  /// </summary>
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
