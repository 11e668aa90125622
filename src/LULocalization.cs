/*
 * Loads a translation XML from Resources and answers language and string lookups against it. The
 * static constructor parses the XML once and caches its supported elements. GetLanguage returns
 * the language saved in language.dat through ES2, and on first use detects one and saves it. Get
 * looks up a translation by key and returns its text in that language. SetLanguage saves a new key
 * and broadcasts OnLanguageChange so components such as LocalizedText and LocalizedSprite refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public static class LULocalization
{
      private static readonly string LanguageConfigFileName    = "language.dat";

      private static IEnumerable<XElement> supportedLangs = null;

      private static XDocument translationDocument = null;

      /// <summary>
      /// Read only by the static constructor, so assigning it after the class is first used reloads
      /// nothing.
      /// </summary>
      public static string TranslationDocumentPath = "localization";
      
      static LULocalization ()
      {
            translationDocument 
                  = XDocument.Parse (
                        (Resources.Load ( TranslationDocumentPath ) as TextAsset).text );

            supportedLangs 
                  = translationDocument.Descendants ("supported");
      }

      public static IEnumerable<XElement> SupportedLangs
      {
            get { return supportedLangs; }
      }

      public static string GetLanguage ()
      {
            if ( !ES2.Exists ( LanguageConfigFileName ) )
            {
                  var lang =  DetectLanguageAvailable ();
                  ES2.Save ( lang, LanguageConfigFileName );
                  return lang;
            }
      
            return ES2.Load<string> ( LanguageConfigFileName );
      }


      public static string DetectLanguageAvailable ()
      {
            var deviceLang  = DetectDeviceLanguage ();

            // if the device language is not in the support list, set the default language (today is first item in supported list)
            if ( !supportedLangs
                        .Any ( (item) =>  
                              item.Element ("key").Value == deviceLang 
                        )  )
            {
                  // A device code with no matching key falls back to the first supported entry; if
                  // there are no supported entries, First() throws.
                  deviceLang = supportedLangs.First ().Element ("key").Value;
            }

            return deviceLang;
      }

      public static string GetLanguageShowingName ()
      {
            // Returns the show text of the supported entry whose key equals the current language;
            // First() throws if no entry matches.
            return supportedLangs
                        .First ( (item) => 
                              item.Element ("key").Value == GetLanguage ()
                        )
                        .Element ("show").Value;
      }

      public static void SetLanguage ( GameObject caller, XElement languageElement )
      {
            ES2.Save ( languageElement.Element ("key").Value, LanguageConfigFileName );
            // Reaches the caller and all of its children; DontRequireReceiver lets objects without
            // the handler ignore the message.
            caller.BroadcastMessage ( "OnLanguageChange", 
                  languageElement.Element ("key").Value, 
                  SendMessageOptions.DontRequireReceiver );
      }


      public static string Get (string key)
      {
            var translation = translationDocument
                  .Descendants ("translation")
                  .FirstOrDefault ( (item) =>
                        item.Attribute ("key").Value == key );

            if ( translation != null )
            {
                  return translation.LocalizedValue ();
            }

            // A missing key is returned unchanged, so untranslated keys appear on screen as they
            // are.
            return key;
      }

      public static string Get (string key, params string [] args)
      {
            var translated = Get (key);

            var indexedArgs = args.Select ( (str, i) => { return new { str, i};} );
            foreach ( var item in indexedArgs )
            {
                  // Placeholders are one-based: Get("x", "a", "b") replaces #1 with a and #2 with
                  // b in the translation of x.
                  translated = translated.Replace ( "#" + ( item.i + 1 ), item.str );
            }
            return translated;
      }

      private static string DetectDeviceLanguage ()
      {
            switch (Application.systemLanguage)
            {
                  case SystemLanguage.English:
                        return "en";
                  // Both plain Chinese and ChineseSimplified map to zh-CN; any language not listed
                  // maps to en.
                  case SystemLanguage.Chinese:
                        return "zh-CN";
                  case SystemLanguage.ChineseSimplified:
                        return "zh-CN";
                  case SystemLanguage.ChineseTraditional:
                        return "zh-TW";
                  case SystemLanguage.Japanese:
                        return "ja";
                  case SystemLanguage.Korean:
                        return "ko";
                  case SystemLanguage.French:
                        return "fr";
                  default:
                        return "en";
            }
      }

}
