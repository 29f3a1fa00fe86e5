/*
 * Thirteen attack pattern values, P_ATK0 through P_ATK12, numbered 0 to 12.
 */
using UnityEngine;


public enum EN_ATKPATARN {
  P_ATK0 = 0,
  P_ATK1,
  P_ATK2,
  P_ATK3,
  P_ATK4,
  P_ATK5,
  P_ATK6,
  P_ATK7,
  P_ATK8,
  P_ATK9,
  P_ATK10,
  P_ATK11,
  P_ATK12,
}
