/*
 * Purchase kinds from 0; MAX_COUNT, placed last, equals the count before it, 4.
 */
using UnityEngine;
public enum EN_BUY_KIND {
  POINT_S = 0,
  HP_UP,
  JUMP_UP,
  DEL_ADS,

  MAX_COUNT,
}
