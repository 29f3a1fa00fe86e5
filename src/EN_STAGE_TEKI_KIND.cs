/*
 * Seven stage enemy kinds, STEKI0 through STEKI6, numbered 0 to 6.
 */
using UnityEngine;


public enum EN_STAGE_TEKI_KIND {
  STEKI0 = 0,
  STEKI1,
  STEKI2,
  STEKI3,
  STEKI4,
  STEKI5,
  STEKI6
}
