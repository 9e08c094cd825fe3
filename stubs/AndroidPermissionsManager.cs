// Stand-in for the Android permission plugin, a device's permission prompt that is not rebuilt
// here: a request is answered as a player tapping Allow, and the granted set is kept for the run.
using System;
using System.Collections.Generic;

public class AndroidPermissionCallback
{
    internal readonly Action<string> granted;

    /// <summary>onDenied is never called: the prompt is always allowed.</summary>
    public AndroidPermissionCallback(Action<string> onGranted, Action<string> onDenied)
    {
        granted = onGranted;
    }
}

public static class AndroidPermissionsManager
{
    static readonly HashSet<string> grantedPermissions = new HashSet<string>();

    public static bool IsPermissionGranted(string permissionName)
    {
        return grantedPermissions.Contains(permissionName);
    }

    public static void RequestPermission(string[] permissionNames, AndroidPermissionCallback callback)
    {
        Console.WriteLine("permission prompt: " + string.Join(", ", permissionNames) + " (Allow tapped)");
        foreach (string permission in permissionNames)
        {
            grantedPermissions.Add(permission);
            callback.granted(permission);
        }
    }
}
