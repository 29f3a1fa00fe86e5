/*
 * Background music choices; the title and story screens here play BGM_MAIN.
 */
using UnityEngine;

public enum EN_BGM_KIND {
  BGM_MAIN = 0,
  BGM_BATTLE,
  BGM_BOSS
}
