/*
 * Eleven base enemy kinds, BASE0 through BASE10, numbered 0 to 10.
 */
using UnityEngine;

public enum EN_BASETEKI_KIND {
  BASE0 = 0,
  BASE1,
  BASE2,
  BASE3,
  BASE4,
  BASE5,
  BASE6,
  BASE7,
  BASE8,
  BASE9,
  BASE10,
}
