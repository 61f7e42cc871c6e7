/*
 * Shows the first webcam on this object's material and decodes QR codes from its frames on a
 * background thread. Update orients and scales the image, copies the frame pixels and size under a
 * lock, and hands any decoded text to the UI window two parents up under QR_RESULT. Scan takes the
 * latest frame under that lock every 300 ms, decodes it and clears it, so each copied frame is
 * decoded at most once. OnDestroy ends the loop and joins the thread before stopping the camera.
 */
using ZXing;

using UnityEngine;
using UnityEngine.UI;
using Framework;

public class ScanQRCode : MonoBehaviour
{
	System.Threading.Thread m_kQRThread;

	WebCamTexture m_kWebCamTexture;
	string m_kResultText;
	Material m_kMatCamera;
	object m_kObjLocker = new object();
	Color32[] color;
	bool m_bDoScaning = false;

	private int W, H;
	private Framework.UIWindow m_kUIWindow;

	void Start()
	{
		m_kUIWindow = transform.parent.parent.GetComponent<Framework.UIWindow>();
		m_bDoScaning = true;
		m_kWebCamTexture = new WebCamTexture(512, 512);
        m_kWebCamTexture.filterMode = FilterMode.Point;
		WebCamDevice[] devices = WebCamTexture.devices;
		m_kWebCamTexture.deviceName = devices[0].name;
		OverrideImage raw = GetComponent<OverrideImage>();
		m_kMatCamera = raw.material;
		m_kMatCamera.mainTexture = m_kWebCamTexture;
		m_kWebCamTexture.Play();

		m_kQRThread = new System.Threading.Thread(Scan);
		m_kQRThread.Start();
	}

	void Update()
	{
		transform.rotation = Quaternion.AngleAxis(m_kWebCamTexture.videoRotationAngle, -Vector3.forward);
		float screenAspect = (float)Screen.width / Screen.height;
		float webCamAspect = (float)m_kWebCamTexture.width / m_kWebCamTexture.height;
		bool widthAsHeight = false;
		// A 90 or 270 degree rotation swaps the frame's sides, so the aspect is inverted.
		widthAsHeight = !(m_kWebCamTexture.videoRotationAngle / 90 % 2 == 0);
		if (widthAsHeight) webCamAspect = 1f / webCamAspect;
		float a, b;
		// Fits the image to the screen: screen 0.5625 and camera 1.333 give a scale of 0.5625 by
		// about 0.42.
		if (webCamAspect < screenAspect) {
			a = webCamAspect;
			b = 1;
		} else {
			a = screenAspect;
			b = screenAspect / webCamAspect; 
		}
		if (widthAsHeight) {
			transform.localScale = new Vector3(b, a, 1);
		} else {
			transform.localScale = new Vector3(a, b, 1);
		}
		bool flipVertical = m_kWebCamTexture.videoVerticallyMirrored; 
		// A vertically mirrored feed is flipped with a V offset of 1 and scale of -1.
		m_kMatCamera.mainTextureOffset = new Vector2(0, flipVertical ? 1 : 0);
		m_kMatCamera.mainTextureScale = new Vector2(1, flipVertical ? -1 : 1);
		if (m_kWebCamTexture != null && m_kWebCamTexture.width > 100)
		{
			lock(m_kObjLocker)
			{
				color = m_kWebCamTexture.GetPixels32();
				W = m_kWebCamTexture.width;
				H = m_kWebCamTexture.height;
			}
		}
		if (m_kResultText != null && m_kResultText != string.Empty && 
			m_kUIWindow  != null)
		{
			m_kUIWindow.RawSet("QR_RESULT", m_kResultText);
		}
	}

	void Scan()
	{
		while (m_bDoScaning)
		{
			lock(m_kObjLocker)
			{
				if (color != null)
				{
					m_kResultText = Decode (color, W, H);
				}

				color = null;
			}
			System.Threading.Thread.Sleep(300);
		}
	}

	public string Decode(Color32[] colors, int width, int height)
	{
		BarcodeReader barcodeReader = new BarcodeReader();
		Result result = barcodeReader.Decode(colors, width, height);
		if (result != null)
		{
			return result.Text;
		}
		return null;
	}

	void OnDestroy()
	{
		m_bDoScaning = false;
		m_kQRThread.Join();
		m_kWebCamTexture.Stop();
		m_kWebCamTexture = null;
		m_kMatCamera = null;

		Debug.Log("QRScane Destroy");
	}

	void OnGUI()
	{
	}
}
