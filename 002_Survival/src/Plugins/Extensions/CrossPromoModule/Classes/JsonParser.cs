/*
 * Parses the cross-promo manifest JSON with JsonUtility into serializable classes and keeps the
 * result as a list-backed CrossPromo that callers index by position. TryParseJson replaces
 * crossPromo only when the parse succeeds with at least one app. It returns the manifest's
 * IsEnabled flag, so a disabled manifest still updates crossPromo while reporting false.
 * CrossPromo offers per-index getters, an enabled toggle, removal of disabled entries and an
 * in-place shuffle; indices shift after removal or shuffle. A test helper builds a one-entry
 * manifest and logs its JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

namespace Plugins.Extensions.CrossPromoModule.Classes
{
    public class JsonParser
    {
        private static JsonParser _instance;
        public static JsonParser Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new JsonParser();
                }

                return _instance;
            }
        }
        
        /// <summary>
        /// Null until the first TryParseJson call that yields apps; later failed parses leave the
        /// previous value in place.
        /// </summary>
        public CrossPromo crossPromo; 

        public bool TryParseJson(string json)
        {
            var result = new CrossPromoArray();
            
            if (string.IsNullOrEmpty(json))
            {
                return false;
            }

            try
            {
                result = JsonUtility.FromJson<CrossPromoArray>(json);
                // Missing or empty Apps counts as failure, so crossPromo is never set to an empty
                // list.
                if (result == null || result.Apps == null || result.Apps.Length == 0)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
                return false;
            }

            crossPromo = new CrossPromo(result);

            // crossPromo has already been replaced at this point, even when IsEnabled makes this
            // return false.
            return result.IsEnabled;
        }
        
        /// <summary>
        /// JsonUtility maps public fields by name, so these field names must match the manifest
        /// keys exactly, e.g. {"IsEnabled":true,"Apps":[...]}.
        /// </summary>
        [Serializable]
        public class CrossPromoArray
        {
            public bool IsEnabled;
            public CrossPromoItem[] Apps;
        }

        [Serializable]
        public class CrossPromoItem
        {
            public string Package;
            public string Picture;
            public string Link;
            public bool Enabled;
            public string Title;
            public string Description;
        }
      
        public class CrossPromo
        {
            public List<CrossPromoItem> Apps;

            public CrossPromo(CrossPromoArray array)
            {
                // Copies the array into a list so entries can be removed; the item objects
                // themselves are shared, not copied.
                Apps = new List<CrossPromoItem>(array.Apps);
            }

            /// <summary>
            /// The getters index the list directly, so an index outside 0..Count-1 throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            public string GetPackage(int number)
            {
                return Apps[number].Package;
            }

            public string GetPictureName(int number)
            {
                return Apps[number].Picture;
            }

            public string GetLink(int number)
            {
                return Apps[number].Link;
            }

            public bool IsEnabled(int number)
            {
                return Apps[number].Enabled;
            }

            public void SetEnabled(int number, bool enable)
            {
                Apps[number].Enabled = enable;
            }

            /// <summary>
            /// Indices then refer to the compacted list: apps A, B (disabled), C become A at 0 and
            /// C at 1.
            /// </summary>
            public void RemoveAllDisabled()
            {
                Apps.RemoveAll(x => x.Enabled == false);
            }

            public string GetTitle(int number)
            {
                return Apps[number].Title;
            }

            public string GetDescription(int number)
            {
                return Apps[number].Description;
            }

            public int GetLength()
            {
                return Apps.Count;
            }
            
            /// <summary>
            /// Fisher–Yates shuffle: n walks down from Count-1 to 1, and each step swaps slot n
            /// with a random slot in 0..n. With 3 apps, n=2 swaps with k in 0..2, then n=1 swaps
            /// with k in 0..1, which gives every order equal odds.
            /// </summary>
            public void Shuffle()
            {
                var rnd = new Random();
                var n = Apps.Count;
                while (n > 1) {
                    n--;
                    int k = rnd.Next(n + 1);
                    var value = Apps[k];
                    Apps[k] = Apps[n];
                    Apps[n] = value;
                }
            }
        }

        private CrossPromoArray ArrayForTest()
        {
            CrossPromoArray array = new CrossPromoArray();
            array.IsEnabled = true;
            array.Apps = new CrossPromoItem[1];
            array.Apps[0] = new CrossPromoItem();
            array.Apps[0].Enabled = true;
            array.Apps[0].Package = "com.islandsurvival.primal";
            array.Apps[0].Title = "Survival island";
            array.Apps[0].Description = "Survival island";
            array.Apps[0].Link = "https://play.google.com/store/apps/details?id=com.islandsurvival.primal";
            array.Apps[0].Picture = "island";
            
            return array;
        }

        /// <summary>
        /// Logs the JSON form of the one-app test manifest, showing the exact shape TryParseJson
        /// expects.
        /// </summary>
        public void CreateTestJson()
        {
            string json = JsonUtility.ToJson(ArrayForTest());
            
            D.Plain(json).Red.Bold.Log();
        }
    }
}
