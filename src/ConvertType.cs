using System.Globalization;

// Number cells of the data tables: plain decimals with '.', whatever the phone's language.
public static class ConvertType
{
    public static int ToInt(string str)
    {
        return int.Parse(str, CultureInfo.InvariantCulture);
    }

    public static float ToFloat(string str)
    {
        return float.Parse(str, CultureInfo.InvariantCulture);
    }
}
