/// <summary>
/// string conversion helpers
/// </summary>
public static class ConvertUtils
{
    public static int ToInt32(string val)
    {
        // Null, empty or unparsable text gives 0, because TryParse sets its out value to 0 on
        // failure.
        if (string.IsNullOrEmpty(val)) return 0;
        int i;
        int.TryParse(val, out i);
        return i;
    }

    public static float ToSingle(string val)
    {
        if (string.IsNullOrEmpty(val)) return 0;
        float r;
        // Invariant culture makes "1.5" parse the same way whatever the device locale is.
        float.TryParse(val, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r);
        return r;
    }
}
