/*
 * Provides one shared instance, created on first access through Instance, that checks external
 * storage access on Android and asks for it when missing. Callers use Instance, then
 * InitiatePermissionsUsage, which requests only when the check fails.
 */
using UnityEngine;

public class AndroidPermissionsUsage
{
    private const string WRITE_STORAGE_PERMISSION = "android.permission.WRITE_EXTERNAL_STORAGE";
    private const string READ_STORAGE_PERMISSION = "android.permission.READ_EXTERNAL_STORAGE";

    private static AndroidPermissionsUsage _instance;

    private string[] permissionNames = {WRITE_STORAGE_PERMISSION, READ_STORAGE_PERMISSION};

    private AndroidPermissionsUsage()
    {
    }

    public static AndroidPermissionsUsage Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AndroidPermissionsUsage();
            }
            return _instance;
        }
    }

    public void InitiatePermissionsUsage()
    {
        if (!CheckPermissions())
        {
            AskForGrantPermissions();
        }
    }

    private bool CheckPermissions()
    {
        // Other platforms count as granted, so no request is ever made off Android.
        if (Application.platform != RuntimePlatform.Android)
        {
            return true;
        }

        // Only the write permission decides the result, though both storage permissions are
        // requested.
        return AndroidPermissionsManager.IsPermissionGranted(WRITE_STORAGE_PERMISSION);
    }

    private void AskForGrantPermissions()
    {
        // Both callbacks only log, so the outcome is not stored.
        AndroidPermissionsManager.RequestPermission(
            permissionNames,
            new AndroidPermissionCallback(
                grantedPermission => {
                    Debug.Log("permissions granted");
                },
                deniedPermission => {
                    Debug.Log("permissions denied");
                })
        );
    }
}
