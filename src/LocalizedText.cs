/*
 * Sets this object's Text to the translation of key, on Awake and on each OnLanguageChange
 * message.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
      [SerializeField]
      private string key            = null;

      void Awake ()
      {
            OnLanguageChange (string.Empty);
      }

      void OnLanguageChange (string language)
      {
            GetComponent<Text> ().text 
                  = LULocalization.Get (key);
      }
}
