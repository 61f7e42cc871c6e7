/*
 * Downloads portrait images by URL, turns each into a sprite and caches it in static dictionaries
 * keyed by the URL string's hash code. LoadSocialPortraitSprite answers at once from the sprite
 * cache, or adds the callback to a download already pending for the same key, or registers it and
 * starts DownloadPortraitFromRemoteUrl on the static Instance. When a download ends, each queued
 * non-null callback gets the key and the sprite, or null on failure. Instance is set in Awake, so
 * a loader must be awake before the first uncached request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialPlatformPortraitLoader : MonoBehaviour {

    [Serializable]
    private struct Vector2i
    {
        public int width;
        public int height;

        public Vector2i(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    //Static Fields
    private static SocialPlatformPortraitLoader Instance;
    /// <summary>
    /// Only successful downloads are stored here, so a URL that failed is fetched again on its next
    /// request.
    /// </summary>
    private static Dictionary<int, Sprite> _cachePortraitDict = new Dictionary<int, Sprite>();

    // key: url's hashCode, value: pending callback list
    private static Dictionary<int, List<Action<int, Sprite>>> _cachePortraitCallbackDict = new Dictionary<int, List<Action<int, Sprite>>>();
    private static Action<int, Sprite> py;
    public bool debugMode = true;

    /// <summary>
    /// This is the crop size in pixels. Textures larger than it in both dimensions are cut down to
    /// it.
    /// </summary>
    [SerializeField]
    private Vector2i portraitSize = new Vector2i(128, 128);

    private string _portraitImageCachePath
    {
        get
        {
            return Application.persistentDataPath + "/ImageCache/";
        }
    }

    //Unity Functions
    void Awake()
    {
        Instance = this;
        // Keeps this object across scene loads so Instance and its running downloads stay valid.
        DontDestroyOnLoad(this);
    }

    // Public Methods
    public static void LoadSocialPortraitSprite(string portraitUrl, Action<int, Sprite> portraitLoader)
    {

        int urpHashcode = portraitUrl.GetHashCode();

        if (_cachePortraitDict.ContainsKey(urpHashcode))
        {
            portraitLoader(urpHashcode, _cachePortraitDict[urpHashcode]);
        }
        else if(_cachePortraitCallbackDict.ContainsKey(urpHashcode))
        {
            // A download for this key is already running, and its completion will call this
            // callback as well.
            _cachePortraitCallbackDict[urpHashcode].Add(portraitLoader);
        }
        else
        {
            _cachePortraitCallbackDict[urpHashcode] = new List<Action<int, Sprite>>();
            _cachePortraitCallbackDict[urpHashcode].Add(portraitLoader);
            Instance.StartCoroutine(Instance.DownloadPortraitFromRemoteUrl(portraitUrl, (urlHashcode, sprite) =>
            {
                   var callbackList = _cachePortraitCallbackDict[urlHashcode];
                if(callbackList != null)
                {
                    foreach (var c in callbackList)
                    {
                        if (c != null)
                        {
                            c(urlHashcode, sprite);
                        }
                    }
                    // Removing the list after notifying lets a later request for the same key
                    // start a fresh download.
                    _cachePortraitCallbackDict.Remove(urlHashcode);
                }
                else
                {
                    Debug.LogError("wtf calllback list is null");
                }
            }));
        }
    }

    IEnumerator DownloadPortraitFromRemoteUrl(string portraitUrl, Action<int, Sprite> portraitDownloader)
    {
        // The key is taken from the URL as passed in, before any rewriting, so it matches the key
        // LoadSocialPortraitSprite used.
        int urpHashcode = portraitUrl.GetHashCode();
        if (!debugMode)
            portraitUrl = FilterDifferentSocialPortraitUrl(portraitUrl);

        WWW www = new WWW(portraitUrl);
        yield return www;
        if (www.error == null)
        {
            Texture2D remoteSocialPortraitTex2D = www.texture;

            if (remoteSocialPortraitTex2D == null)
            {
                portraitDownloader(urpHashcode, null);
            }
            else
            {
                Sprite remoteSprite = null;
                // With the default 128x128 size, a 200x300 texture is clipped from (36, 86). A
                // 200x100 texture fails the check and is used whole.
                bool isClip = CheckClipCenterPixels(remoteSocialPortraitTex2D.width, remoteSocialPortraitTex2D.height);
                if (isClip)
                {
                    //保证替身不足128时不超出原图范围
                    int clipStartPosX = System.Math.Max(0, (remoteSocialPortraitTex2D.width - portraitSize.width) / 2);
                    int clipStartPosY = Math.Max(0, (remoteSocialPortraitTex2D.height - portraitSize.height) / 2);

                    remoteSprite = Sprite.Create(remoteSocialPortraitTex2D, new Rect(clipStartPosX, clipStartPosY, portraitSize.width, portraitSize.height),
                        new Vector2(0.5F, 0.5F));
                }
                else
                {
                    remoteSprite = Sprite.Create(remoteSocialPortraitTex2D, new Rect(0, 0, remoteSocialPortraitTex2D.width, remoteSocialPortraitTex2D.height),
                        new Vector2(.5f, .5f));
                }
                _cachePortraitDict.Add(urpHashcode, remoteSprite);

                portraitDownloader(urpHashcode, remoteSprite);
            }
        }
        else
        {
            portraitDownloader(urpHashcode, null);
        }
        www.Dispose();
    }
    string FilterDifferentSocialPortraitUrl(string portraitUrl)
    {
        // Replaces the last path segment with 132, so "a/b/0" becomes "a/b/132".
        int lastSlashIdx = portraitUrl.LastIndexOf("/");
        return portraitUrl.Substring(0, lastSlashIdx) + "/132";
    }

    bool CheckClipCenterPixels(int spriteWidth, int spriteHeight)
    {
        if (spriteWidth > portraitSize.width && spriteHeight > portraitSize.height)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void OnDestroy()
    {
        // After this, uncached requests need another loader to have run Awake.
        Instance = null;
    }

    public static void Release()
    {
        // Pending callback lists are left alone. Only finished, cached sprites are destroyed.
        foreach(var sprite in _cachePortraitDict.Values)
        {
            Destroy(sprite);

        }
        _cachePortraitDict.Clear();
    }



}
