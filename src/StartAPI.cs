/*
 * On Start, sends the start request with the current language, ignoring success and logging any
 * error.
 */
using UnityEngine;
using LanmeTia.Json;
using LanmeTia.Networking;

public class StartAPI : MonoBehaviour
{
	void Start ()
      {
            NovelAPI.SendStart
                  (   LULocalization.GetLanguage (), 
                        (s) => 
            {},   (e) =>     
            {
                  Debug.LogError ( e ); 
            }  );
	}
}
