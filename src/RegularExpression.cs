using System.Text.RegularExpressions;

/// <summary>
/// Character-class checks for names and passwords, as Reulex tries them: type 1 is a Chinese
/// character, type 2 a letter, type 3 a digit. A string passes when it is not empty and every
/// character is of the named types.
/// </summary>
public class RegularExpression
{
    public static bool RC_CombinationOfCharType123(string str)
    {
        return str != null && Regex.IsMatch(str, @"^[\u4E00-\u9FA5A-Za-z0-9_]+$");
    }

    public static bool RC_CombinationOfCharType23(string str)
    {
        return str != null && Regex.IsMatch(str, @"^[A-Za-z0-9]+$");
    }
}
