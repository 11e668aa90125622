/*
 * Title menu popup handlers; the settings button opens the SettingsPanel resource under this
 * popup's parent, then removes the popup.
 */
using ralviRen;
using UnityEngine;
using UnityEngine.UI;

public class TitlePopupMenuPanel : MonoBehaviour
{
      public void OnSupportButton ()
      {}

      public void OnSettingsButton ()
      {
            ralviRenTools.AddChild ( transform.parent.gameObject, Resources.Load<GameObject> ("Settings/SettingsPanel") );
            Destroy ( gameObject );
      }

      public void OnHelpButton ()
      {}
}
