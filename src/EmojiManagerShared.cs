using System;
using System.Text;

/// <summary>
/// Emoji keys are their Unicode code points in hex, joined by '-' (for example "1f604" or
/// "1f1e8-1f1f3"); the word is the emoji text itself.
/// </summary>
public class EmojiManager
{
    private static EmojiManager s_shared = new EmojiManager();

    public static EmojiManager Shared
    {
        get { return s_shared; }
    }

    /// <summary>
    /// Returns null when the key is not a sequence of valid code points.
    /// </summary>
    public string EmojiFindWordByKey(string emojiKey)
    {
        if (string.IsNullOrEmpty(emojiKey))
        {
            return null;
        }
        StringBuilder word = new StringBuilder();
        foreach (string part in emojiKey.Split('-'))
        {
            int codePoint;
            if (!int.TryParse(part, System.Globalization.NumberStyles.AllowHexSpecifier, null, out codePoint) ||
                codePoint > 0x10FFFF || (codePoint >= 0xD800 && codePoint <= 0xDFFF))
            {
                return null;
            }
            word.Append(char.ConvertFromUtf32(codePoint));
        }
        return word.ToString();
    }
}
