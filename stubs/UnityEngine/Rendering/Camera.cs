// Stand-in for UnityEngine.Camera: the scene's cameras and their projection maths (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

    /// <summary>Looks along its transform's forward (+z); the view fills the screen.</summary>
    public sealed partial class Camera : Behaviour
    {
        public int cullingMask { get; set; } = -1;

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public float depth { get; set; }

        public Rect pixelRect
        {
            get { return new Rect(0, 0, Screen.width, Screen.height); }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary>The enabled cameras on active objects of the scenes, in creation order.</summary>
        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (var go in EngineLoop.Objects)
                {
                    var cam = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                    if (cam != null && cam.enabled)
                        list.Add(cam);
                }
                return list.ToArray();
            }
        }

        /// <summary>The first enabled camera (the stand-in has no tags to tell the main one).</summary>
        public static Camera main
        {
            get
            {
                var all = allCameras;
                return all.Length > 0 ? all[0] : null;
            }
        }

        /// <summary>Pixels from the bottom left; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var half = HalfSize(local.z);
            var r = pixelRect;
            return new Vector3(r.x + (local.x / half.x * 0.5f + 0.5f) * r.width, r.y + (local.y / half.y * 0.5f + 0.5f) * r.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var r = pixelRect;
            var half = HalfSize(position.z);
            var local = new Vector3(((position.x - r.x) / r.width - 0.5f) * 2 * half.x, ((position.y - r.y) / r.height - 0.5f) * 2 * half.y, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>Half the view's width and height at a distance in front of the camera.</summary>
        private Vector2 HalfSize(float distance)
        {
            float h = orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }
    }
}
