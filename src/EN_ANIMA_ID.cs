/*
 * Two animation identifiers, ATK as 0 and DIE as 1.
 */
using UnityEngine;

public enum EN_ANIMA_ID {
  ATK = 0,
  DIE
}
