/*
 * Two static helpers: one writes a number with dots between thousands, the other tests whether a
 * string array holds a given string.
 */
using System;
using System.Globalization;

public class CommonFunction {

    /// <summary>
    /// The whole number with dots between thousands: 1234567 gives "1.234.567".
    /// </summary>
    public static string getNumberDot(double number) {
        return Math.Truncate(number).ToString("#,0", CultureInfo.InvariantCulture).Replace(",", ".");
    }

    /// <summary>
    /// Uses an ordinal, case-sensitive match and returns false for an empty array.
    /// </summary>
    public static bool checkArrayContainString(string[] array, string str) {
        foreach (string item in array) {
            if (item.Equals(str)) {
                return true;
            }
        }
        return false;
    }
}
