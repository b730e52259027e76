/*
 * Holds translation rows keyed by an int ID and a NAME, with one text column per language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class localizeSheet : ScriptableObject
{
  public List<Param> param = new List<Param>();
  [Serializable]
  public class Param
  {
    public int ID;
    public string NAME;
    public string En;
    public string Ja;
    public string Ch1;
    public string Ch2;
    public string De;
    public string Fr;
  }
}
