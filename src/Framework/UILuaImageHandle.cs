/*
 * Exposes an OverrideImage to Lua. A sprite can be set from an atlas path and sprite name, from a
 * portrait URL, from a sprite list filled in the inspector, or directly, and the fill amount can
 * be set at once or animated. Atlas loads finish later, so the last requested atlas and sprite
 * pair is kept in imageUnit to skip repeat requests. _currentLoadingUrlHashcode records whether a
 * portrait request is pending, and an atlas result is applied only while it is -1. Empty input
 * clears the sprite, the material and the stored pair.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using SLua;

namespace Framework
{
    [CustomLuaClass]
    [RequireComponent(typeof(OverrideImage))]
    public class UILuaImageHandle : UILuaControlHandle
    {
        OverrideImage _control;
        /// <summary>
        /// When true, atlas sprites applied by SetImge or SetImage, and sprites set through
        /// SetSprite, also resize the image to the sprite's native size.
        /// </summary>
        public bool autoSetNativeSize = false;

        [DoNotToLua]
        private bool m_Init = false;

        [DoNotToLua]
        private float m_AlphaVal = 1.0f;

        OverrideImage Control
        {
            get
            {
                if(_control == null)
                {
                    _control = GetComponent<OverrideImage>();
                }
                return _control;
            }
        }

        public float Amount
        {
            get { return Control.fillAmount; }
            set { Control.fillAmount = value; }
        }

        /// <summary>
        /// The material arrives when the load completes. An empty path only logs an error and
        /// leaves the current material in place.
        /// </summary>
        public void SetMaterial(string pathMaterial)
        {
            if (!string.IsNullOrEmpty(pathMaterial))
            {
                if (Window != null && Control != null)
                {
                    Window.LoadObject<Material>(pathMaterial, material =>
                    {
                        Control.material = material;
                        DetectModifierColorChange();
                    });
                }
            }
            else
            {
                Debug.LogError("材质路劲为空!");
            }
        }

        public string Image
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // The value has the form "atlasPath:spriteName". Anything with fewer than two
                    // parts is ignored, and empty text clears the sprite, material and last pair.
                    string[] pathInfo = value.Split(':');
                    if (pathInfo.Length >= 2)
                    {
                        SetImge(pathInfo[0], pathInfo[1]);
                    }
                }
                else
                {
                    Control.sprite = null;
                    Control.material = null;
                    imageUnit.atlasPath = string.Empty;
                    imageUnit.spriteName = string.Empty;
                }
            }
        }

        /// <summary>
        /// Parses text the same way as Image, but calls SetImage, which loads the atlas through
        /// ResourceHelper and does not need a window.
        /// </summary>
        public string ImageNotToLua
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    string[] pathInfo = value.Split(':');
                    if (pathInfo.Length >= 2)
                    {
                        SetImage(pathInfo[0], pathInfo[1]);
                    }
                }
                else
                {
                    Control.sprite = null;
                    Control.material = null;
                    imageUnit.atlasPath = string.Empty;
                    imageUnit.spriteName = string.Empty;
                }
            }
        }

        /// <summary>
        /// Only the exact names Sliced, Filled and Tiled are matched. Any other non-empty text,
        /// including different casing, selects Simple, and empty text leaves the type unchanged.
        /// </summary>
        public string Type
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    switch (value)
                    {
                        case "Sliced":
                            Control.type = OverrideImage.Type.Sliced;
                            break;
                        case "Filled":
                            Control.type = OverrideImage.Type.Filled;
                            break;
                        case "Tiled":
                            Control.type = OverrideImage.Type.Tiled;
                            break;
                        default:
                            Control.type = OverrideImage.Type.Simple;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Setting the sprite here neither updates the stored atlas pair nor resizes the image.
        /// </summary>
        public Sprite sprite
        {
            get
            {
                return Control.sprite;
            }
            set
            {
                Control.sprite = value;                
            }
        }

        public Texture2D texture
        {
            get
            {
                if (Control.sprite == null)
                    return null;
                return Control.sprite.texture;
            }
        }

        /// <summary>
        /// The setter changes the current sprite's texture object itself, so anything else drawn
        /// with that texture is affected too. With no sprite or texture the setter does nothing and
        /// the getter returns 0.
        /// </summary>
        public float mipMapBias
        {
            set 
            {
                if (Control.sprite != null && Control.sprite.texture != null)
                    Control.sprite.texture.mipMapBias = value;
            }
            get
            {
                if (Control.sprite != null && Control.sprite.texture != null)
                    return Control.sprite.texture.mipMapBias;
                else
                    return 0.0f;
            }
        }

        [DoNotToLua]
        public override void Start()
        {
            base.Start();
        }

        [DoNotToLua]
        public override void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Created on first access, so callers that read the pair always get an object.
        /// </summary>
        private ImageUnit imageUnit
        {
            get
            {
                if (_imageUnit == null)
                    _imageUnit = new ImageUnit();
                return _imageUnit;
            }
        }

        /// <summary>
        /// Starting a portrait load stores the URL's hash and forgets the atlas pair. A later
        /// SetImge with the previous atlas and sprite therefore loads again instead of being
        /// skipped.
        /// </summary>
        public void SetSocialPortraitImage(string atlasPath, string portraitUrl)
        {
            _currentLoadingUrlHashcode = portraitUrl.GetHashCode();
            imageUnit.atlasPath = string.Empty;
            imageUnit.spriteName = string.Empty;

            SocialPlatformPortraitLoader.LoadSocialPortraitSprite(portraitUrl, (urlHashcode, sprite) =>
            {
                // Only the most recent request may set the sprite. A newer portrait call, or any
                // SetImge or SetImage call, changes the stored hash, so older replies are dropped.
                if (_currentLoadingUrlHashcode == urlHashcode)
                    Control.sprite = sprite;
            });
        }

        ImageUnit _imageUnit;
        /// <summary>
        /// -1 means no portrait request is pending; atlas callbacks apply their sprite only in that
        /// state.
        /// </summary>
        int _currentLoadingUrlHashcode = -1;

        private class ImageUnit
        {
            public string atlasPath;
            public string spriteName;

            public ImageUnit()
            {
                this.atlasPath = string.Empty;
                this.spriteName = string.Empty;
            }
        }

        /// <summary>
        /// Loads through the window. Without a window nothing is loaded and the stored pair stays
        /// as it was.
        /// </summary>
        public void SetImge(string atlasPath, string spriteName)
        {
            this._currentLoadingUrlHashcode = -1;

            if (string.IsNullOrEmpty(atlasPath) || string.IsNullOrEmpty(spriteName))
            {
                Control.sprite = null;
                Control.material = null;
                imageUnit.atlasPath = string.Empty;
                imageUnit.spriteName = string.Empty;
            }
            else
            {
                if (Window != null && Control != null)
                {
                    // The same pair as the last request returns without reloading, even if that
                    // earlier load is still in progress.
                    if (CheckSameSprite(atlasPath, spriteName)) { return; }

                    // The pair is recorded before the load starts, so calls repeated while the
                    // atlas is still loading are skipped.
                    imageUnit.atlasPath = atlasPath;
                    imageUnit.spriteName = spriteName;

                    Window.LoadObject<Atlas>(atlasPath, atlas =>
                    {
                        // If a portrait request started after this call, the atlas result is
                        // discarded.
                        if(this._currentLoadingUrlHashcode == -1)
                        {
                            Control.sprite = atlas.Get(spriteName);
                            Control.material = atlas._material;

                            if(autoSetNativeSize)
                            {
                                SetNativeSize();
                            }

                            DetectModifierColorChange();
                        }
                    });

                }
            }
        }

        public void SetImage(string atlasPath, string spriteName)
        {
            this._currentLoadingUrlHashcode = -1;

            if (string.IsNullOrEmpty(atlasPath) || string.IsNullOrEmpty(spriteName))
            {
                Control.sprite = null;
                Control.material = null;
                imageUnit.atlasPath = string.Empty;
                imageUnit.spriteName = string.Empty;
            }
            else
            {
                if (Control != null)
                {
                    if (CheckSameSprite(atlasPath, spriteName)) { return; }

                    imageUnit.atlasPath = atlasPath;
                    imageUnit.spriteName = spriteName;

                    // As in SetImge, a portrait request started while the atlas was loading wins.
                    ResourceHelper.Instance.LoadAsset<Atlas>(atlasPath, atlas =>
                    {
                        if (this._currentLoadingUrlHashcode != -1) { return; }
                        Control.sprite = atlas.Get(spriteName);
                        Control.material = atlas._material;

                        if (autoSetNativeSize)
                        {
                            SetNativeSize();
                        }

                        DetectModifierColorChange();
                    });
                }
            }
        }

        /// <summary>
        /// Compares against the last requested pair, not against the sprite currently shown.
        /// </summary>
        bool CheckSameSprite(string atlasPath, string spriteName)
        {
            return imageUnit.atlasPath.Equals(atlasPath) && imageUnit.spriteName.Equals(spriteName);
        }
        
        /// <summary>
        /// Unlike SetImge, this neither checks nor records the stored pair and does not reset the
        /// portrait hash. It always resizes to native size once the atlas arrives.
        /// </summary>
        public void SetImgeWithNativeSize(string path, string key)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(key))
            {
                Control.sprite = null;
                Control.material = null;
                imageUnit.atlasPath = string.Empty;
                imageUnit.spriteName = string.Empty;
            }
            else
            {
                if (Window != null && Control != null)
                {
                    Window.LoadObject<Atlas>(path, atlas =>
                    {
                        Control.sprite = atlas.Get(key);
                        Control.material = atlas._material;

                        SetNativeSize();

                        DetectModifierColorChange();
                    });
                }
            }
        }

        /// <summary>
        /// The scale takes effect at once, while the sprite appears only when the atlas load
        /// completes.
        /// </summary>
        public void SetImageWithScale(string atlasPath, string spriteName, float scale)
        {
            SetImge(atlasPath, spriteName);
            localScale = Vector3.one * scale;
        }

        public void SetSprite(Sprite sprite)
        {
            Control.sprite = sprite;

            if (autoSetNativeSize)
                SetNativeSize();
        }

        /// <summary>
        /// Looks the name up in spriteList; an unknown name logs an error and leaves the image
        /// unchanged.
        /// </summary>
        public void SetSprite(string spriteName)
        {
            Sprite sprite = GetSprite(spriteName);
            if (sprite == null)
            {
                Debug.LogErrorFormat("Framework.UILuaImageHandle.{0}:spriteName {1} error", "SetSprite", spriteName);
                return;
            }

            this.SetSprite(sprite);
        }

        /// <summary>
        /// The index is 0-based into spriteList. An index past the end, or an entry without a
        /// sprite, logs an error and leaves the image unchanged.
        /// </summary>
        public void SetSprite(int index)
        {
            if (index < spriteList.Count)
            {
                var sprite = spriteList[index].sprite;
                if (sprite != null)
                {
                    this.SetSprite(sprite);
                }
                else
                {
                    Debug.LogErrorFormat("Framework.UILuaImageHandle.{0}:spriteIndex {1} is null", "SetSprite", index);
                }
            }
            else
            {
                Debug.LogErrorFormat("Framework.UILuaImageHandle.{0}:spriteIndex {1} error", "SetSprite", index);
            }
        }

        public void SetNativeSize()
        {
            Control.SetNativeSize();
        }

        internal struct SetFillAmountWithAnimationArg
        {
            public float value;
            public float speed;
        }

        [DoNotToLua]
        IEnumerator CoSetFillAmountWithAnimation(object obj)
        {
            SetFillAmountWithAnimationArg arg = (SetFillAmountWithAnimationArg)obj;
            float currentValue = Control.fillAmount;
            float newValue = arg.value;
            // The sign of the step follows the direction. From 0.2 to 0.8 at speed 0.5 the fill
            // rises 0.5 per second and takes about 1.2 seconds. With equal values the loop does
            // not run.
            float currentSpeed = (currentValue < newValue ? 1 : -1) * arg.speed;
            // Runs once per frame until the value reaches or passes the target, so the last step
            // can overshoot; the assignment after the loop snaps the fill to the exact target.
            while (currentSpeed > 0 ? currentValue < newValue : newValue < currentValue)
            {
                currentValue += currentSpeed * Time.deltaTime;
                Control.fillAmount = currentValue;
                yield return null;
            }

            Control.fillAmount = newValue;
        }

        /// <summary>
        /// 以 speed 速度将 FillAmount 过渡到 value，speed 为 0 时直接设置
        /// </summary>
        public void SetFillAmountWithAnimation(float value, float speed)
        {
            if (speed == 0)
            {
                Control.fillAmount = value;
            }
            else
            {
                // Stopping by name ends an animation that an earlier call to this method started,
                // so only one runs and the new target takes over.
                StopCoroutine("CoSetFillAmountWithAnimation");
                StartCoroutine("CoSetFillAmountWithAnimation", new SetFillAmountWithAnimationArg() { value = value, speed = speed });
            }
        }

        public void SetFillAmountWithAnimation(float value)
        {
            Control.fillAmount = value;
        }

        /// <summary>
        /// 在 duration 时间内将 FillAmount 从 from 过渡到 to
        /// </summary>
        public void SetFillAmountWithAnimation(float from, float to, float duration)
        {
            // Hands the work to a tween component on this object; it does not stop an animation
            // started by the speed-based overload.
            TweenImageFillAmount.Begin(gameObject, duration, from, to);
        }

        [Serializable]
        public class SpriteUnit
        {
            public string spriteName;
            public Sprite sprite;
        }
        
        /// <summary>
        /// Filled in the inspector; GetSprite and SetSprite search it by name or by index.
        /// </summary>
        public List<SpriteUnit> spriteList = new List<SpriteUnit>();

        /// <summary>
        /// Linear search that returns the first entry whose name matches, or null when none does.
        /// </summary>
        public Sprite GetSprite(string spriteName)
        {
            for (int i = 0; i < spriteList.Count; i++)
            {
                SpriteUnit unit = spriteList[i];
                if (unit.spriteName == spriteName)
                {
                    return unit.sprite;
                }
            }
            return null;
        }
    }
}
