/*
 * A ScriptableObject asset holding a list of per-level player stat rows, with Level as text and
 * the rest as numbers.
 */
using UnityEngine;
using System.Collections.Generic;


public class Entity_PlayerStatusData : ScriptableObject {

  
  /// <summary>
  /// Serializable, so Unity stores every row inside the asset's param list.
  /// </summary>
  [System.Serializable]
  public class Param
  {
 	public string	Level;
 	public double	AtkNum;
    public int AtkKeisuu;
 	public long	AtkPoint;
 	public long	JumpNumPoint;
 	public long	HpNumPoint;
 	public long	LuckPoint;

    // 追加　2018/4/26
    public double	FirstAtkNum;
    public long	FirstAtkPoint;
    public double	RenzokuAtkNum;
    public long	RenzokuAtkPoint;

  }

  public List<Param> param = new List<Param>();
}
