using System;

/// <summary>
/// Date helpers.
/// </summary>
public class DateUtils
{
    /// <summary>
    /// Today's local date, e.g. "2019-05-31".
    /// </summary>
    public static string GetDateToday()
    {
        return DateTime.Now.ToString("yyyy-MM-dd");
    }
}
