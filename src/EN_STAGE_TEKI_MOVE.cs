/*
 * Four movement modes, NON, MOVE_Y, MOVE_PLAYER_VEC and MOVE_KOTEI, numbered 0 to 3.
 */
using UnityEngine;


public enum EN_STAGE_TEKI_MOVE {
  NON = 0,
  MOVE_Y,
  MOVE_PLAYER_VEC,
  MOVE_KOTEI
}
