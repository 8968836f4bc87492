/*
 * A serializable enum naming UI elements; it holds only the back button.
 */
using System;

[Serializable]
public enum UIElement
{
    BACK_BUTTON
}
