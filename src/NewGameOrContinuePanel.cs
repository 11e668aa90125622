/*
 * Wires up the title screen's new game, continue and load data buttons in Awake. Continue is
 * removed when there is no auto-save, and load data when there is no load file. New game asks for
 * confirmation only when an auto-save exists. Every start path goes through StartGame, which fades
 * the screen to black and then loads the Novel scene.
 */
using Bravonex;
using ralviRen;
using UnityEngine;
using UnityEngine.UI;
using NovelData;
using NovelUI;

public class NewGameOrContinuePanel : MonoBehaviour
{
      [SerializeField]
      private Button newGameButton      = null;

      [SerializeField]
      private Button continueButton     = null;

      [SerializeField]
      private Button loadDataButton     = null;

      [SerializeField]
      private GameObject saveLoadPanelPrefab = null;

      // Use this for initialization
      void Awake ()
      {
            newGameButton.onClick.AddListener ( 
                  () => 
                  {
                        // An existing auto-save brings up a confirm dialog, and only its OK button
                        // starts the game.
                        if ( SaveManager.Instance.IsIndividualDataExist ( SaveManager.AutoSaveLoadNumber ) )
                        {
                              new ralviRenDialogBuilder ()
                                    .SetBody ( LULocalization.Get ( "newgame_confirm_title" ) )
                                    .AddButton (  LULocalization.Get ( "OK" ), () => 
                                    {
                                          StartGame ();
                                          return true;
                                    }  )
                                    .AddCancelButton ( LULocalization.Get ( "Cancel" ) )
                                    .Build ();
                              return;
                        }
                        
                        // first time.
                        StartGame ();
                  }  );

            // Checked once in Awake, so whether the button exists reflects the auto-save at the
            // time the panel is created.
            if ( !SaveManager.Instance.IsIndividualDataExist ( SaveManager.AutoSaveLoadNumber ) )
            {
                  Destroy ( continueButton.gameObject );   
            }
            else
            {
                  continueButton.onClick.AddListener ( () =>  
                  {
                        // Sets BaseNovelController's static Load flag and the auto-save slot
                        // before StartGame, so both are already in place when the Novel scene
                        // loads.
                        BaseNovelController.Load = true;
                        BaseNovelController.SaveSlot = SaveManager.AutoSaveLoadNumber;
                        StartGame ();
                  }  );
            }

            
            if ( !SaveManager.Instance.LoadFileExist )
            {
                  Destroy ( loadDataButton.gameObject );
            }
            else
            {
                  loadDataButton.onClick.AddListener ( () => 
                  {
                        // Opens the save/load panel beside this one under the same parent, then
                        // removes this panel.
                        ralviRenTools.AddChild ( transform.parent.gameObject, saveLoadPanelPrefab );      
                        Destroy (gameObject);
                  }  );
            }
      }

      public void StartGame  ()
      {
            // Application.LoadLevel runs only in the OnFadingFinish callback of this fade to
            // black.
            ralviRenScreenFading.Create (ralviRenRoot.Root)
                  .ScreenColor ( Color.black )
                  .OnFadingFinish (()=>
                  {
                        Application.LoadLevel ("Novel");             
                  }  )
                  .SkipOnClick () 
                  .FadeOut ( 5F );

            // play music fade.
            if ( MultiSceneSound.Instance != null )
            {
                  (MultiSceneSound.Instance as NovelMultiSceneSound).FadeOutAndDestroy ( 3F );
            }
      }
}
