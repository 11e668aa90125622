/*
 * Shows a CG sprite by setting it on this object's Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixedCGView : CGViewBase
{
      public override void SetImage (Sprite sprite)
      {
            GetComponent<Image> ().sprite = sprite;
      }
}
