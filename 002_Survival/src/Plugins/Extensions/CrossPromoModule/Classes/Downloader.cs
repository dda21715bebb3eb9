/*
 * Lazily created singleton whose coroutines fetch a URL with Unity's WWW class and pass the result
 * on as text, as a texture, or as a texture plus the caller's index. Callers must run them with
 * StartCoroutine. On a network error the callback is never invoked, so a caller can't tell a
 * failure from a download still in progress.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Plugins.Extensions.CrossPromoModule.Classes
{
    public class Downloader
    {
        private static Downloader _instance;

        public static Downloader Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Downloader();
                }

                return _instance;
            }
        }

        public IEnumerator LoadingResource(string url, Action<string> completeText)
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.error == null)
            {
                completeText.Invoke(www.text);
            }
        }

        public IEnumerator LoadingResource(string url, Action<Texture2D> completeTexture)
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.error == null)
            {
                completeTexture.Invoke(www.texture);
            }
        }

        /// <summary>
        /// The index is handed back unchanged, so parallel downloads can be matched to their slots
        /// whatever order they finish in.
        /// </summary>
        public IEnumerator LoadingResource(string url, int number, Action<Texture2D, int> completeTexture)
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.error == null)
            {
                completeTexture.Invoke(www.texture, number);
            }
        }
    }
}
