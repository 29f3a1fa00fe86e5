/*
 * Three attack range settings: NOARMAL at 0, FAST at 1, LATE at 2.
 */
using UnityEngine;


public enum EN_STAGETEKI_ATK_RANGE {
  NOARMAL = 0,
  FAST,
  LATE
}
