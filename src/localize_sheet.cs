/*
 * Stores rows of UI message strings, each keyed by a string id, with one field per message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class localize_sheet : ScriptableObject
{
  public List<Param> param = new List<Param>();
  [Serializable]
  public class Param
  {
    public string id;
    public string lootText;
    public string turnText;
    public string congulatulationsText;
    public string pullDownText;
  }
}
