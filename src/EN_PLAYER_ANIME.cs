/*
 * Player animation states, numbered from RUN at 0 through NON at 14.
 */
using UnityEngine;

public enum EN_PLAYER_ANIME {
  RUN = 0,
  JUMP,
  JUMP_FALL,
  JUMP_END,
  JUMPT2,

  ATK,
  ATK2,
  ATK3,
  COUNTER,

  DAI_ATK,
  DAI_ATK_MODORU,

  TYAKUTI,

  DAMAGE,
  DIE,
  NON,
}
