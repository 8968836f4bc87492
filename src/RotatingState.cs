/*
 * Enumerates rotation modes by axis (Z, X, Y) and by corner or edge, with angle variants for Z and
 * an idle value.
 */
using UnityEngine;

public enum RotatingState
{
    ROTATE_Z_BOT_RIGHT,
    ROTATE_Z_TOP_RIGHT,
    ROTATE_Z_TOP_LEFT,
    ROTATE_Z_BOT_LEFT,
    ROTATE_X_TOP,
    ROTATE_X_BOT,
    ROTATE_Y_RIGHT,
    ROTATE_Y_LEFT,
    ROTATE_Z_BOT_RIGHT_ANGLE,
    ROTATE_Z_TOP_RIGHT_ANGLE,
    ROTATE_Z_TOP_LEFT_ANGLE,
    ROTATE_Z_BOT_LEFT_ANGLE,
    /// <summary>
    /// As the last member without explicit values, NOT_ROTATING has the integer value 12.
    /// </summary>
    NOT_ROTATING
}
