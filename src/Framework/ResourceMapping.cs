/*
 * A component that, in play mode, asks the resource module at Awake for the holder of the bundle
 * named in _path. It waits for that holder to finish loading, then assigns the loaded asset to a
 * matching UI or animation component on the same GameObject, chosen by _type. The holder is kept
 * so that OnDestroy can release the one reference that Awake took. Set only writes the fields;
 * loading happens in Awake alone.
 */
using System.Collections;
using UnityEngine;
using Framework.Extend;

namespace Framework
{
    public class ResourceMapping : MonoBehaviour
    {
        public Type _type;
        /// <summary>
        /// For Image, this is "bundle:sprite". For Button, it is
        /// "bundle:pressed:highlighted:disabled", and the parts after the bundle are optional. For
        /// every other type, it is the bundle path alone.
        /// </summary>
        public string _path;
        public enum Type
        {
            Image,
            Font,
            Texture,
            Animation,
            Animator,
            Button
        }

        private ResourceHolder _holder;

        /// <summary>
        /// Written to the enabled flag of the Image, Text, RawImage, Animation or Animator that
        /// receives the asset. Buttons are left as they are.
        /// </summary>
        public bool _awakeState = true;

        /// <summary>
        /// If no ResourceModule is found, the callback never runs and _holder stays null. Yielding
        /// the holder suspends until its IsDone is set. The callback also runs after a failed load,
        /// and then Asset is null.
        /// </summary>
        private IEnumerator CoLoadResource(string name,System.Action callback)
        {
            var module = Driver.Query<ResourceModule>();
            if (module != null)
            {
                _holder = module.LoadResourceHolder(name);
                yield return _holder;
                callback();
            }
        }

        private void MappingImage(string name)
        {
            // As is a plain cast, so a null Asset gives null and the mapping is skipped.
            var atlas = _holder.As<Atlas>();
            if(atlas != null)
            {
                var image = this.GetComponent<UnityEngine.UI.Image>();
                if(image != null)
                {
                    // The sprite is looked up in the atlas by name, and the atlas material is
                    // copied as well.
                    image.sprite = atlas.Get(name);
                    image.material = atlas._material;
                    image.enabled = _awakeState;
                }
            }
        }

        private void MappingButton(string press, string highlight, string disable)
        {
            var atlas = _holder.As<Atlas>();
            if (atlas != null)
            {
                var button = this.GetComponent<UnityEngine.UI.Button>();
                if (button == null)
                    return;
                // spriteState is a struct, so this is a copy. It is edited and then assigned back,
                // or the changes would be lost.
                var state = button.spriteState;
                // A missing or empty name leaves that state's current sprite in place.
                if(!string.IsNullOrEmpty(press))
                    state.pressedSprite = atlas.Get(press);
                if (!string.IsNullOrEmpty(highlight))
                    state.highlightedSprite = atlas.Get(highlight);
                if (!string.IsNullOrEmpty(disable))
                    state.disabledSprite = atlas.Get(disable);
                button.spriteState = state;
            }
        }

        private void Mapping()
        {
            // Any failure, such as a cast mismatch in As, is logged and leaves the component as it
            // was.
            try
            {
                // Image and Button have no case here because Awake sends them to MappingImage and
                // MappingButton.
                switch (_type)
                {
                    case Type.Font:
                        {
                            var m = this.GetComponent<UnityEngine.UI.Text>();
                            if (m != null)
                            {
                                m.font = _holder.As<Font>();
                                m.enabled = _awakeState;
                            }
                            break;
                        }
                    case Type.Texture:
                        {
                            var m = this.GetComponent<UnityEngine.UI.RawImage>();
                            if (m != null)
                            {
                                m.texture = _holder.As<Texture>();
                                m.enabled = _awakeState;
                            }
                            break;
                        }
                    case Type.Animation:
                        {
                            var m = this.GetComponent<Animation>();
                            if (m != null)
                            {
                                m.clip = _holder.As<AnimationClip>();
                                m.enabled = _awakeState;
                            }
                            break;
                        }
                    case Type.Animator:
                        {
                            var m = this.GetComponent<Animator>();
                            if (m != null)
                            {
                                m.runtimeAnimatorController = _holder.As<RuntimeAnimatorController>();
                                m.enabled = _awakeState;
                            }
                            break;
                        }
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        protected virtual void Awake()
        {
            // Outside play mode nothing is loaded.
            if(UnityEngine.Application.isPlaying)
            {
                if(_type == Type.Image)
                {
                    // For example, "ui/common:icon_ok" loads bundle "ui/common" and then sets
                    // sprite "icon_ok".
                    var tokens = _path.Split(':');
                    StartCoroutine(CoLoadResource(tokens[0],() => { MappingImage(tokens[1]); }));
                }
                else if(_type == Type.Button)
                {
                    var tokens = _path.Split(':');
                    StartCoroutine(CoLoadResource(tokens[0], () => {
                        // For example, "btns:a::c" gives pressed "a", an empty highlight that is
                        // skipped, and disabled "c". With only "btns", all three are null.
                        int length = tokens.Length;
                        MappingButton(length > 1 ? tokens[1] : null, length > 2 ? tokens[2] : null, length > 3 ? tokens[3] : null);
                    }));
                }
                else
                    StartCoroutine(CoLoadResource(_path, () => { Mapping(); }));
            }
        }

        protected virtual void OnDestroy()
        {
            // _holder is null if Awake ran outside play mode or found no module.
            if (_holder != null)
                _holder.Release();
        }

        public void Set(Type type, string path,bool awakeState)
        {
            _type = type;
            _path = path;
            _awakeState = awakeState;
        }
    }
}
