/*
 * Enemy tactics: engage, hold close, medium or far distance, or stand still.
 */
using UnityEngine;

public enum ENEMYTACTIC
{
    ENGAGE, KEEPCLOSEDISTANCE, KEEPMEDIUMDISTANCE, KEEPFARDISTANCE, STANDSTILL
}
