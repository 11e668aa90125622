/*
 * Sets this object's Image sprite to the one for the current language, on Awake and whenever an
 * OnLanguageChange message arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedSprite : MonoBehaviour
{
      [SerializeField]
      private Sprite en       = null;

      [SerializeField]
      private Sprite ja       = null;

      [SerializeField]
      private Sprite ko       = null;

      [SerializeField]
      private Sprite zn_ch    = null;

      [SerializeField]
      private Sprite zn_tw    = null;

      [SerializeField]
      private Sprite fr       = null;

       void Awake ()
      {
            // Applies the saved or newly detected language before the first frame.
            OnLanguageChange ( LULocalization.GetLanguage () );
      }

      /// <summary>
      /// Takes the language key broadcast by LULocalization.SetLanguage: zh-CN uses zn_ch, zh-TW
      /// uses zn_tw, and any unknown key uses en. An empty slot puts null on the Image.
      /// </summary>
      void OnLanguageChange (string language)
      {
            Sprite spriteToUse;
            switch ( language )
            {
                  case "en":
                        spriteToUse = en;
                        break;
                        case "ja":
                        spriteToUse = ja;
                        break;
                        case "ko":
                        spriteToUse = ko;
                        break;
                        case "zh-CN":
                        spriteToUse = zn_ch;
                        break;
                        case "zh-TW":
                        spriteToUse = zn_tw;
                        break;
                        case "fr":
                        spriteToUse = fr;
                        break;
                  default:
                        spriteToUse = en;
                        break;
            }

            GetComponent<Image> ().sprite = spriteToUse;
      }
}
