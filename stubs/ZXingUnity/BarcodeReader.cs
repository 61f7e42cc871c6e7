// Stand-in for the Unity flavour of ZXing's BarcodeReader (Decode of Color32 pixels), handing on to ZXing.Net's BarcodeReaderGeneric.
using UnityEngine;

namespace ZXing
{
    public partial class BarcodeReader : BarcodeReaderGeneric
    {
        /// <summary>Unity's pixel rows run bottom to top; they are flipped to the top-down order ZXing reads.</summary>
        public Result Decode(Color32[] rawColor32, int width, int height)
        {
            var rgba = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    var c = rawColor32[(height - 1 - y) * width + x];
                    int i = (y * width + x) * 4;
                    rgba[i] = c.r;
                    rgba[i + 1] = c.g;
                    rgba[i + 2] = c.b;
                    rgba[i + 3] = c.a;
                }
            }
            return Decode(rgba, width, height, RGBLuminanceSource.BitmapFormat.RGBA32);
        }
    }
}
