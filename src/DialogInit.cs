/*
 * Sets the ralviRen dialog and button template paths in Awake, before any Start methods run.
 */
using UnityEngine;
using ralviRen;

public class DialogInit : MonoBehaviour {
  void Awake () {
    ralviRenDialog.ResourcePath = "__GENERAL/Dialog/DialogTemplate";
    ralviRenDialogButton.PrefabPath = "__GENERAL/Dialog/DialogButtonTemplate";
  }
}
