/*
 * Five kinds, SS, S, M, L and LL, numbered 0 to 4.
 */
using UnityEngine;

public enum EN_STAGETEKI_KIND {
  SS = 0,
  S,
  M,
  L,
  LL
}
