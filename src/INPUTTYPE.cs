/*
 * Input sources; JOYPAD and TOUCHSCREEN have explicit values five and ten.
 */
using UnityEngine;

public enum INPUTTYPE
{
    KEYBOARD, JOYPAD = 5, TOUCHSCREEN = 10
}
