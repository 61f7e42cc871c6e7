/*
 * Turns the singleton's GameObject into the orthographic UI camera. Init adds a
 * StandaloneInputModule and a Camera if they are missing. It renders only the UI layer over
 * earlier cameras and sizes the view so its width matches the configured UI resolution width. The
 * Camera getter logs an error while Init has not yet assigned the camera.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Framework;

public class UICamera : SingletonMonoBehaviour<UICamera>
{
    private Camera m_Camera;

    public Camera Camera
    {
        get
        {
            if (m_Camera == null)
            {
                Debug.LogErrorFormat("UICamera.Camera: m_Camera is null");
            }
            return m_Camera;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public override void Init()
    {
        try
        {
            if (gameObject.GetComponent<StandaloneInputModule>() == null)
            {
                gameObject.AddComponent<StandaloneInputModule>();
            }

            m_Camera = gameObject.GetComponent<Camera>();

            if (m_Camera == null)
            {
                m_Camera = gameObject.AddComponent<Camera>();
            }

            // Clearing only depth keeps the colour drawn by lower-depth cameras; depth 1 makes
            // this camera draw after cameras at depth 0.
            m_Camera.clearFlags = CameraClearFlags.Depth;
            m_Camera.cullingMask = 1 << Setting.LAYER_UI;
            m_Camera.orthographic = true;

            if (Driver.Instance == null)
            {
                // orthographicSize is half the view height. With 1280 units across a 1920x1080
                // screen, 1280 * 1080 / 1920 / 2 = 360, so the view spans 1280 by 720 units.
                m_Camera.orthographicSize = 1280 * Screen.height / (float)Screen.width / 2.0f;
                Debug.LogError("UICamera.Start: Driver.Instance is null");
            }
            else
            {
                m_Camera.orthographicSize = Driver.Instance.Config._uiResolution.x * Screen.height / (float)Screen.width / 2;
            }

            m_Camera.transform.position = Vector3.zero;
            // The negative near plane keeps UI placed on either side of z = 0 inside the view.
            m_Camera.nearClipPlane = -10000.0f;
            m_Camera.farClipPlane = 10000.0f;
            m_Camera.depth = 1.0f;
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }
}
