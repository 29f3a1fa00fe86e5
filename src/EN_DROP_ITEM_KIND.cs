/*
 * Six drop item kinds, from POWER_UP1 at 0 to RENSHA_UP at 5.
 */
using UnityEngine;

public enum EN_DROP_ITEM_KIND {
  POWER_UP1 = 0,
  COIN_BRONZE,
  COIN_SILVER,
  COIN_GOLD,
  HANI_UP,
  RENSHA_UP

}
