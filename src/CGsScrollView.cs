/*
 * Builds the gallery list from a gallery XML asset once an asset manager is ready. Start parses
 * the XML and the saved global variable table. It then passes a callback to
 * BravonexAssetManager.New, which receives the manager and makes one item per thumb element under
 * the ScrollRect content. A difference counts as unlocked when the table entry named by its src
 * attribute is true. Only CGs with at least one unlocked difference get a thumbnail and an Unlock
 * call, and clicking any item opens a CGViewPanel holding the unlocked ones.
 */
using LanmeTia.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ralviRen;
using UnityEngine;
using UnityEngine.UI;
using NovelData;
using Bravonex.Lib.Xkomachi;
using Bravonex.Lib.Asset;

public class CGsScrollView : MonoBehaviour 
{
      [SerializeField]
      private GameObject cgItemPrefab     = null;

      [SerializeField]
      private GameObject cgViewPanelPrefab = null;

      [SerializeField]
      private TextAsset  galleryXML       = null;

      [SerializeField]
      private string     IndexPath        = "index.gallery.xml";

      private BravonexAssetManager assetManager = null;

      void Start ()
      {
            var xdoc 
                  = XDocument.Parse (galleryXML.text);

            byte[] varTableBytes 
                  = SaveManager.Instance.GlobalVarTable;
            // With no saved bytes, a new empty VarTable is used instead of one read from save
            // data.
            var globalVarTable 
                  = varTableBytes == null ? new VarTable () : new VarTable ( SaveManager.Instance.GlobalVarTable );

            BravonexAssetManager.New 
                  (NovelConstants.Instance.AssetDownloadSourceRoot, IndexPath, 
                  (manager) =>
                  {
                        assetManager      = manager;
                        foreach ( var thumb in xdoc.Descendants ("thumb") )
                                    {
                                          // The total number of differences, shown as the
                                          // denominator in the viewer; it counts every child node
                                          // of the thumb.
                                          var differenceCount = thumb.Nodes ().Count ();
                                          var cgItem  
                                                = ralviRenTools.AddChild ( GetComponent<ScrollRect> ().content.gameObject, 
                                                cgItemPrefab );

                                          // Records each difference's position among all children
                                          // before filtering, so CGInformation indexes and the
                                          // viewer's labels refer to the full set. The query is
                                          // deferred: each Count() and each click runs it again
                                          // against globalVarTable.
                                          var unlockedDifs 
                                                = thumb.Nodes ()
                                                      .Select ( (dif, index) => 
                                                            new { dif, index } )
                                                      .Where ( (pair) => 
                                                            (globalVarTable [(pair.dif as XElement).Attribute ("src").Value] as IBoolType).ToBool () );
                                          
                                          cgItem.GetComponent<Button> ().onClick.AddListener ( 
                                                () => 
                                                {
                                                      // Each click builds a new panel under
                                                      // ralviRenRoot.Root; the manager and count are
                                                      // assigned before AvailableDifference because that
                                                      // setter starts showing the first image.
                                                      var cgViewPanel = ralviRenTools.AddChild ( ralviRenRoot.Root, cgViewPanelPrefab );
                                                      cgViewPanel.GetComponent<RectTransform> ()
                                                                        .sizeDelta = Vector2.zero;

                                                      cgViewPanel.GetComponent<CGViewPanel> ().assetManager = manager;
                                                      cgViewPanel.GetComponent<CGViewPanel> ().DifferenceNumber = differenceCount;
                                                      cgViewPanel.GetComponent<CGViewPanel> ().AvailableDifference 
                                                            = unlockedDifs
                                                                  .Select ( (pair) => 
                                                                        new CGInformation ( (pair.dif as XElement).Attribute ("src").Value 
                                                                              , pair.index ) 
                                                                        ).ToList ();
                                                }        );
                                                
                                          // Items with nothing unlocked never receive a thumbnail
                                          // sprite or an Unlock call.
                                          if ( unlockedDifs.Count () > 0 )
                                          {
                                                var asset 
                                                      = manager.GetImage ( thumb.Attribute ("key").Value );

                                                var instance  = asset.Create ();
                                                releasingList.Add (instance);
                                                instance.AddLoadCallback ( (sprite) => 
                                                {
                                                      // For example, three children whose src flags are
                                                      // true, false, true give Unlock(sprite, 2, 3).
                                                      cgItem.GetComponent<CGItem> ()
                                                            .Unlock ( sprite, unlockedDifs.Count (), differenceCount ); 
                                                }   );
                                          }
                                    }
                  }      );
      }

      /// <summary>
      /// Holds each thumbnail asset instance created above.
      /// </summary>
      private List<AssetInstance<Sprite>> releasingList 
            = new List<AssetInstance<Sprite>> ();
}
