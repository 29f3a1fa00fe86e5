/*
 * A ScriptableObject asset whose param list holds one serializable row per wave: scores, luck,
 * enemy HP and experience.
 */
using UnityEngine;
using System.Collections.Generic;


public class Entity_WaveData : ScriptableObject {

  
  [System.Serializable]
  public class Param
  {
 	public string	WaveNo;
 	public long		RunScore;
 	public long		CoinScore;
 	public int		StageLuck;
 	public double		TekiHp;
 	public int		TekiHpKeisuu;
 	public long		TekiExp;

  }

  public List<Param> param = new List<Param>();
}
