/*
 * Fills a news scroll list from NovelAPI.CachedDataStart, adding one item per news entry once that
 * data is present, and sets each item's title, body, date, icon, New tag and link.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LanmeTia.Networking;
using UnityEngine;
using UnityEngine.UI;
using LanmeTia.Json;

public class NewsScrollViewItemFeeder : ScrollItemFeeder<News>
{
      private DateTime UnixEpoch = new DateTime (1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

      // Use this for initialization
      IEnumerator Start ()
      {
            // Checks once per frame until the start data has been cached.
            while ( NovelAPI.CachedDataStart == null )
            {
                  yield return 0;
            }

            foreach (var item in NovelAPI.CachedDataStart.news)
            {
                  AddItem (item);
            }
      }

      protected override void InitPrefab  (GameObject target, News item)
      {
            // published is in seconds since the Unix epoch in UTC; for example, 86400 becomes
            // 1970-01-02 00:00 UTC, shown without conversion in the "g" short date and time
            // format.
            var timestamp = UnixEpoch.AddSeconds (item.published);

            // The icon downloads in its own coroutine, so it may arrive after the text is set.
            StartCoroutine ( SetIcon ( target, item.icon_link ) );
            SetString (target, "Title", item.name);
            SetString (target, "Body", item.message);
            SetString (target, "Date", timestamp.ToString ("g") );
            var newTag = target.transform.FindChild ("New").gameObject;
            // Both times are UTC, so the seven-day "New" window does not depend on the time zone.
            var deltaTime = DateTime.UtcNow - timestamp;
            newTag.SetActive ( deltaTime.TotalDays < 7);

            if ( !string.IsNullOrEmpty (item.link) )
            {
                  var link = item.link;
                  target.GetComponent<Button> ().onClick.AddListener ( () =>
                  {
                        Application.OpenURL (link);       
                  }  );
            }
      }

      IEnumerator SetIcon (GameObject target, string link)
      {
            var www = new WWW (link);
            yield return www;
            SetTexture (target, "Image", www.texture);
      }

      void AOTDummy ()
      {
            new List<News>();
      }
}
