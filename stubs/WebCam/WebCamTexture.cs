// Stand-in for UnityEngine.WebCamTexture, WebCamDevice and FilterMode: the one camera shows the image named by the environment variable UNITY_WEBCAM (binary PGM/PPM).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
    }

    public partial class Texture
    {
        public FilterMode filterMode { get; set; }
    }

    public partial struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    public partial class WebCamTexture : Texture
    {
        private Color32[] m_pixels = new Color32[16 * 16];

        /// <summary>Unity reports 16x16 until the camera delivers its first frame.</summary>
        public WebCamTexture(int requestedWidth, int requestedHeight)
        {
            m_width = m_height = 16;
        }

        /// <summary>No camera unless UNITY_WEBCAM names an image file; the device's name is that path.</summary>
        public static WebCamDevice[] devices
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_WEBCAM");
                return string.IsNullOrEmpty(path) ? new WebCamDevice[0] : new[] { new WebCamDevice { name = path } };
            }
        }

        public string deviceName { get; set; }

        public int videoRotationAngle
        {
            get { return 0; }
        }

        public bool videoVerticallyMirrored
        {
            get { return false; }
        }

        public void Play()
        {
            var data = File.ReadAllBytes(deviceName);
            int pos = 0;
            Func<string> token = () =>
            {
                while (char.IsWhiteSpace((char)data[pos]) || data[pos] == '#')
                {
                    if (data[pos] == '#')
                        while (data[pos] != '\n')
                            pos++;
                    pos++;
                }
                int start = pos;
                while (!char.IsWhiteSpace((char)data[pos]))
                    pos++;
                return Encoding.ASCII.GetString(data, start, pos - start);
            };
            string magic = token();
            int w = int.Parse(token()), h = int.Parse(token());
            token();
            pos++;
            int channels = magic == "P6" ? 3 : 1, g = channels / 3, b = 2 * g;
            m_pixels = new Color32[w * h];
            // File rows run top to bottom; Unity's pixel rows run bottom to top.
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int i = pos + (y * w + x) * channels;
                    m_pixels[(h - 1 - y) * w + x] = new Color32(data[i], data[i + g], data[i + b], 255);
                }
            }
            m_width = w;
            m_height = h;
        }

        public void Stop()
        {
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])m_pixels.Clone();
        }
    }
}
