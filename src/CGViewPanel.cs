/*
 * Shows a CG's unlocked differences one at a time and destroys itself after the last one. Setting
 * AvailableDifference stores the list and shows the first entry at once. Each ShowNextCG call
 * advances the index and requests that entry's image by Tag; when the sprite loads, it builds a
 * fixed or scrollable view and fades the previous view out. Set assetManager and DifferenceNumber
 * before AvailableDifference.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using LanmeTia.Json;
using Bravonex.Lib.Xkomachi;
using Bravonex.Lib.Asset;
using ralviRen;
using UnityEngine.UI;
using NovelData;
using Bravonex;
using NovelUI;

public class CGViewPanel : MonoBehaviour
{
      [SerializeField]
      private GameObject fixedCGViewPrefab            = null;

      [SerializeField]
      private GameObject scrollableCGViewPrefab       = null;

      [SerializeField]
      private Text indexText                               = null;

      private List<CGInformation> availableDifference = null;

      [SerializeField]
      private float ordinaryRate                      = 0.75f;

      private GameObject currentView                  = null;

      public int DifferenceNumber                          { get; set; }
      public BravonexAssetManager assetManager               { get; set; }

      /// <summary>
      /// Starts at -1 so that the first ShowNextCG call moves it to 0.
      /// </summary>
      private int currentIndexInList                  = -1;

      public List<CGInformation> AvailableDifference
      {
            set
            {
                  availableDifference = value;

                  ShowNextCG();
            }
      }
      private List<AssetInstance<Sprite>> releasingList 
            = new List<AssetInstance<Sprite>> ();
      public void ShowNextCG ()
      {
            currentIndexInList++;

            // An empty list gets here on the first call (0 == 0), so the panel closes without
            // showing anything.
            if ( currentIndexInList == availableDifference.Count )
            {
                  Destroy (this.gameObject);
                  return;
            }

            var asset
                  = assetManager.GetImage (availableDifference[currentIndexInList].Tag);

            Debug.Log (availableDifference[currentIndexInList].Tag);

            var instance  = asset.Create ();
            releasingList.Add (instance);
            // Copied before the callback so the label uses this entry even if the index has moved
            // on by the time the sprite arrives.
            var information = availableDifference[currentIndexInList];
            instance.AddLoadCallback ((sprite) =>
            {
                  if ( indexText != null )
                  {
                        // Index counts all of the CG's differences, not only the unlocked ones, so
                        // the third of four reads 3, a line break, then /4.
                        indexText.text 
                              = ( information.Index + 1 ).ToString () 
                              + "\r\n/" + DifferenceNumber;
                  }

                  // For example, a 1024×768 sprite gives 0.75 and the fixed view, and a 1024×1536
                  // sprite gives 1.5 and the scrollable view.
                  bool isFixed = Math.Abs ( sprite.rect.height / sprite.rect.width - ordinaryRate ) < 0.005F;

                  var previousView = currentView;

                  currentView 
                  = ralviRenTools.AddChild ( gameObject, isFixed ? 
                        fixedCGViewPrefab : scrollableCGViewPrefab );

                  currentView.GetComponent<RectTransform>  ().sizeDelta = Vector2.zero;

                  currentView.GetComponent<CGViewBase>  ().SetImage ( sprite );

                  // first time.
                  if ( previousView == null ) return;
                  
                  // Puts the old view above the new one so it fades out on top; the old view and
                  // the clear blocker are destroyed when the 0.5-second tween finishes.
                  previousView.transform.SetAsLastSibling ();
                  var blocker             = ralviRenTouchBlockScreen.Create ( ralviRenRoot.Root, Color.clear );
                  (TweenAlpha.Begin (previousView, 0.5F, 0F)).OnFinish 
                  = () => 
                  {
                        Destroy (previousView);
                        Destroy (blocker);
                  };
                  
            } );
      }
}
