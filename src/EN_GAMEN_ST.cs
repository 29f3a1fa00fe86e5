/*
 * Screen states; TitleManagerScript sets TITLE when the title scene wakes.
 */
using UnityEngine;


public enum EN_GAMEN_ST{
  KIDOU = 0,
  TITLE,
  BATTLE_CHANGE,
  BATTLE,
  RESULT
}
