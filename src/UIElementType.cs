/*
 * A serializable enum of back actions from the pick panel to the menu, fail or win screen.
 */
using System;

[Serializable]
public enum UIElementType
{
    BACK_TO_MENU_FROM_PICK_PANEL,
    BACK_TO_FAIL_FROM_PICK_PANEL,
    BACK_TO_WIN_FROM_PICK_PANEL
}
