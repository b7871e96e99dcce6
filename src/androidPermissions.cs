/*
 * Asks Android for external storage write, license check and billing permissions when the
 * component wakes, then logs what came back. The completion handler is subscribed before the
 * requests go out, so it can see results from the requests made right after.
 */
using UnityEngine;
using System.Collections.Generic;

public class androidPermissions : MonoBehaviour
{
    void Awake()
    {

        PermissionsManager.ActionPermissionsRequestCompleted += HandleActionPermissionsRequestCompleted;

        RequestPermissions();

    }

    public void RequestPermissions()
    {

        // Each permission is checked and requested on its own, and only if not yet granted, so
        // this can send from zero to three separate requests.
        if (!PermissionsManager.IsPermissionGranted(AN_ManifestPermission.WRITE_EXTERNAL_STORAGE))
        {
            SA_Singleton<PermissionsManager>.Instance.RequestPermissions(new AN_ManifestPermission[] { AN_ManifestPermission.WRITE_EXTERNAL_STORAGE });

        }
        if (!PermissionsManager.IsPermissionGranted(AN_ManifestPermission.CHECK_LICENSE))
        {
           SA_Singleton<PermissionsManager>.Instance.RequestPermissions(new AN_ManifestPermission[] { AN_ManifestPermission.CHECK_LICENSE });
        }
        if (!PermissionsManager.IsPermissionGranted(AN_ManifestPermission.BILLING))
        {
           SA_Singleton<PermissionsManager>.Instance.RequestPermissions(new AN_ManifestPermission[] { AN_ManifestPermission.BILLING });
        }
    }

    private void HandleActionPermissionsRequestCompleted(AN_GrantPermissionsResult res)
    {
        Debug.Log("HandleActionPermissionsRequestCompleted");
        // Writes one log line per requested permission, as its full name, a slash and its
        // resulting state.
        foreach (KeyValuePair<AN_ManifestPermission, AN_PermissionState> state in res.RequestedPermissionsState)
        {
            Debug.Log(AN_MenifestPermissionMethods.GetFullName(state.Key) + " / " + state.Value.ToString());
        }
    }
}
