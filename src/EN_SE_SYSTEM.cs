/*
 * Sound effects; every click in the screens here plays SE_PIKO_OK.
 */
using UnityEngine;

public enum EN_SE_SYSTEM {
  SE_PIKO_OK = 0,
  SE_JUMP,
  SE_ATK,
  SE_COIN,
  SE_DIE,
  SE_BOM,
  SE_HEAL,
  SE_POWERUP,
  SE_WARRNING,
  SE_ITEM_GET,
  SE_CHIRIN,
  SE_ATK_MIKIRI
}
