// Stand-in for UniAndroidPermission, the phone's permission dialog: a requested permission
// is reported and granted, and stays granted.
using System;
using System.Collections.Generic;

public static class AndroidPermission {
    public const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
}

public static class UniAndroidPermission {
    private static readonly HashSet<string> granted = new HashSet<string>();

    public static bool IsPermitted(string permission) { return granted.Contains(permission); }

    public static void RequestPremission(string permission, Action onAllow, Action onDeny) {
        Console.WriteLine("[permission] " + permission + ": granted");
        granted.Add(permission);
        if (onAllow != null) onAllow();
    }
}
