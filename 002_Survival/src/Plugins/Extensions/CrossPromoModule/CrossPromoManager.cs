/*
 * Persistent singleton that downloads the cross-promo manifest at start, drops apps that are
 * disabled or already installed, then downloads an icon for each remaining app and sets IsLoaded
 * once all of them have arrived. Control runs from Start through the Downloader text coroutine to
 * OnLoadedJson, JsonParser and filtering, then OnJsonLoaded starts one texture coroutine per app,
 * each ending in OnLoadedTexture. The index getters read the filtered list, capped at MAX_APPS by
 * GetCount. They need a successful parse first, because _crossPromoArray is null until then.
 */
using Plugins.Extensions.CrossPromoModule.Classes;
using UnityEngine;
using Object = System.Object;
using static Plugins.Extensions.CrossPromoModule.Classes.JsonParser.CrossPromo;

namespace Plugins.Extensions.CrossPromoModule
{
    public class CrossPromoManager : MonoBehaviour
    {
        /// <summary>
        /// Caps how many apps are used and sizes the sprite slots; a manifest with 15 eligible apps
        /// still gives GetCount 10.
        /// </summary>
        public const int MAX_APPS = 10;
        
        public static CrossPromoManager Instance;
        /// <summary>
        /// Becomes true only after a sprite has loaded for each of the first GetCount apps; one
        /// failed icon download leaves it false.
        /// </summary>
        [HideInInspector] public bool IsLoaded;
        
        public string folderPath = "http://127.0.0.1:8791/crosspromo/";
        private string formatImage = ".png";
        private readonly Sprite[] _sprite = new Sprite[MAX_APPS];
        private int _countLoadingSprites;
        private JsonParser.CrossPromo _crossPromoArray;

        /// <summary>
        /// The manifest sits in the same folder as the images, so one folderPath serves both.
        /// </summary>
        private string Url => folderPath + "manifest.json";

        public string GetUrlImage(int number)
        {
            // Builds folderPath + Picture + ".png"; Picture "island" gives folderPath +
            // "island.png".
            return folderPath + _crossPromoArray.GetPictureName(number) + formatImage;
        }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
                return;
            }

            // Later copies destroy themselves at once, so only the first instance starts the
            // manifest download.
            DestroyImmediate(gameObject);
        }

        private void Start()
        {
            IsLoaded = false;

            StartCoroutine(Downloader.Instance.LoadingResource(Url, OnLoadedJson));
        }

        public void OnLoadedJson(string json)
        {
            // Empty text is ignored; network errors never reach this method, because the
            // downloader skips the callback.
            if (string.IsNullOrEmpty(json))
                return;

            D.Plain("[CrpssPromoManager] Loaded json=" + json).Green.Log();
            // False covers both a failed parse and a manifest whose IsEnabled is false.
            if (JsonParser.Instance.TryParseJson(json) == false)
                return;

            _crossPromoArray = JsonParser.Instance.crossPromo;

            D.Plain("[CrpssPromoManager] Parse json ok. count apps=" + GetCount()).Green.Log();

            if (GetCount() > 0)
            {
                // The loop covers every manifest entry, not only the first MAX_APPS, so installed
                // apps are dropped before the cap applies.
                for (var x = 0; x < _crossPromoArray.GetLength(); x++)
                {
                    // An app stays enabled only if the manifest enables it and IsAppInstalled
                    // finds no launchable package.
                    _crossPromoArray.SetEnabled(x, _crossPromoArray.IsEnabled(x) && !IsAppInstalled(_crossPromoArray.GetPackage(x)));
                }

                _crossPromoArray.RemoveAllDisabled();

                D.Plain("[CrpssPromoManager] count apps after removed disabled=" + GetCount()).Green.Log();

                // If filtering removed every app, GetCount is 0, no icon downloads start and
                // IsLoaded stays false.
                OnJsonLoaded();
            }
        }

        public string GetLink(int number)
        {
            return _crossPromoArray.GetLink(number);
        }

        public int GetCount()
        {
            // The lesser of the list length and MAX_APPS: 4 apps give 4, 12 give 10.
            return _crossPromoArray.GetLength() <= MAX_APPS ? _crossPromoArray.GetLength() : MAX_APPS;
        }

        public string GetTitle(int number)
        {
            return _crossPromoArray.GetTitle(number);
        }

        public string GetDescription(int number)
        {
            return _crossPromoArray.GetDescription(number);
        }

        public string GetPackage(int number)
        {
            return _crossPromoArray.GetPackage(number);
        }

        public Sprite GetPicture(int number)
        {
            return _sprite[number];
        }

        /// <summary>
        /// Prefers the manifest's own link; when it is empty, builds a store URL from the package
        /// name.
        /// </summary>
        public void OpenAppLink(int number)
        {
            if (!string.IsNullOrEmpty(GetLink(number)))
            {
                Application.OpenURL(GetLink(number));
            }
            else
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + GetPackage(number));
            }
        }

        private void OnJsonLoaded()
        {
            _countLoadingSprites = 0;
            for (var x = 0; x < GetCount(); x++)
            {
                D.Plain("[CrossPromoManager] start load sprite =" + (x + 1) + "/" + GetCount()).Green.Log();
                // The index is passed through so each sprite lands in its own slot whatever order
                // the downloads finish in.
                StartCoroutine(Downloader.Instance.LoadingResource(GetUrlImage(x), x, OnLoadedTexture));
            }
        }

        private void OnLoadedTexture(Texture2D texture, int number)
        {
            // A null texture is not counted, which keeps IsLoaded false.
            if (texture == null)
            {
                return;
            }

            _sprite[number] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            _countLoadingSprites++;

            D.Plain("[CrossPromoManager] loaded sprite =" + _countLoadingSprites + "/" + GetCount()).Green.Log();

            // With 3 apps, the third completed download brings the counter to 3 and sets IsLoaded.
            if (_countLoadingSprites >= GetCount())
            {
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Asks Android's package manager for a launch intent; a non-null intent counts as
        /// installed. An exception from that call is logged and treated as not installed.
        /// AndroidJavaClass needs an Android player.
        /// </summary>
        public bool IsAppInstalled(string bundleID)
        {
            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
            Debug.Log(" ********LaunchOtherApp ");
            AndroidJavaObject launchIntent = null;
            try
            {
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("exception" + ex.Message);
            }

            if (launchIntent == null)
                return false;

            return true;
        }
    }
}
