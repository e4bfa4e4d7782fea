/*
 * A CommonPopup subtype with no members of its own.
 */
using UnityEngine;

public class NotiPopup : CommonPopup
{
}
