/*
 * Level kinds from ATK at 0; PARA_NUM, placed last, equals their count, 6.
 */
using UnityEngine;

public enum EN_LV_KIND {
  ATK = 0,

  FIRST_ATK,
  RENZOKU_ATK,

  HP,
  JUMP,
  LUCK,
  PARA_NUM
}
