/*
 * Player input actions, with NONE as the first value, zero.
 */
using UnityEngine;

public enum INPUTACTION
{
    NONE, PUNCH, KICK, JUMP, DEFEND, WEAPONATTACK
}
