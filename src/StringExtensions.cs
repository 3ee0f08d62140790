using System.Globalization;

public static class StringExtensions
{
    /// <summary>
    /// The number in the text; empty or non-numeric text reads as 0.
    /// </summary>
    public static int ToInt(this string s)
    {
        int value;
        if (string.IsNullOrEmpty(s) || !int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            return 0;
        return value;
    }
}
