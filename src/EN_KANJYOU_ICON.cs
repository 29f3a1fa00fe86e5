/*
 * Four icon kinds, GOOD, BAD, GIFT and UPGRADE, numbered 0 to 3.
 */
using UnityEngine;

public enum EN_KANJYOU_ICON {
  GOOD = 0,
  BAD,
  GIFT,
  UPGRADE
}
