// Stand-in for the Android permissions plugin (PermissionsManager, SA_Singleton, AN_* types): nothing is granted until requested; a request grants and raises the completion event.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AN_ManifestPermission { WRITE_EXTERNAL_STORAGE, CHECK_LICENSE, BILLING }

public enum AN_PermissionState { PERMISSION_GRANTED }

public static class AN_MenifestPermissionMethods
{
	public static string GetFullName(AN_ManifestPermission permission) => "android.permission." + permission;
}

public class AN_GrantPermissionsResult
{
	public Dictionary<AN_ManifestPermission, AN_PermissionState> RequestedPermissionsState { get; } = new Dictionary<AN_ManifestPermission, AN_PermissionState>();
}

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;
	public static T Instance
	{
		get
		{
			if (instance == null) instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return instance;
		}
	}
}

public class PermissionsManager : SA_Singleton<PermissionsManager>
{
	static readonly HashSet<AN_ManifestPermission> granted = new HashSet<AN_ManifestPermission>();
	public static event Action<AN_GrantPermissionsResult> ActionPermissionsRequestCompleted;

	public static bool IsPermissionGranted(AN_ManifestPermission permission) => granted.Contains(permission);

	public void RequestPermissions(AN_ManifestPermission[] permissions)
	{
		AN_GrantPermissionsResult result = new AN_GrantPermissionsResult();
		foreach (AN_ManifestPermission p in permissions)
		{
			granted.Add(p);
			result.RequestedPermissionsState[p] = AN_PermissionState.PERMISSION_GRANTED;
		}
		ActionPermissionsRequestCompleted?.Invoke(result);
	}

	/// <summary>Forgets every grant and subscriber: the device as newly installed (the host calls it with Engine.Reset).</summary>
	public static void ResetDevice() { granted.Clear(); ActionPermissionsRequestCompleted = null; }
}
