/*
 * Returns an element's child text for a language, or else its en child; with neither child,
 * reading Value throws.
 */
using System.Xml.Linq;

public static class XLinQLocalizeExtension
{
      public static string LocalizedValue (this XElement element)
      {
            return element.LocalizedValue ( LULocalization.GetLanguage () );
      }

      public static string LocalizedValue (this XElement element, string language)
      {
            return ( element.Element ( language ) ?? element.Element ( "en" ) ).Value;
      }
}
