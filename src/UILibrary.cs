/*
 * A library screen that adds nothing to UIShopBase's select-and-purchase flow.
 */
using UnityEngine;

public class UILibrary : UIShopBase
{
}
