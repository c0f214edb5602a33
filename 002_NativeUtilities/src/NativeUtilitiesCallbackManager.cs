using System;
using CoreTech.NativeUtilities;

/// <summary>
/// Where the native side's answers arrive: the result of each runtime permission request.
/// </summary>
public static class NativeUtilitiesCallbackManager {

	public static event Action<AndroidDangerousPermissions> OnRequestPermissionsResultGranted;
	public static event Action<AndroidDangerousPermissions> OnRequestPermissionsResultDenied;

	/// <summary>
	/// Called with the request code of the permission and whether the user granted it.
	/// </summary>
	public static void on_request_permissions_result(int permission_code, bool granted) {
		AndroidDangerousPermissions permission = AndroidPermissions.get_permission(permission_code);
		Action<AndroidDangerousPermissions> handler = granted ? OnRequestPermissionsResultGranted : OnRequestPermissionsResultDenied;
		if (handler != null) {
			handler(permission);
		}
	}
}
