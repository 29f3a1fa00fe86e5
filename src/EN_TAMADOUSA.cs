/*
 * Four modes, NON, LINE, PLAYER and WAIT, numbered 0 to 3.
 */
using UnityEngine;


public enum EN_TAMADOUSA {
  NON = 0,
  LINE,
  PLAYER,
  WAIT
}
