/*
 * Pause menu popup variant with no behavior beyond UIPauseMenuPopup.
 */
using TMPro;
using UnityEngine;

public class UIPauseMenuInfoPopup : UIPauseMenuPopup
{
}
