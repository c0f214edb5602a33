using System;
using CoreTech.NativeUtilities;
using Device;

/// <summary>
/// The game's side of the native device layer: runtime permissions, and the advertising and vendor
/// ids. The plug-in answers through the callback objects handed to it (AndroidPluginCallback).
/// </summary>
public static class DeviceUtilities {

	private static Action<string> s_on_advertiser_id_obtained;

	public static string AdvertiserID { get; private set; }

	/// <summary>
	/// Raised once the advertising id is known; a listener added after that is called at once.
	/// </summary>
	public static event Action<string> OnAdvertiserIDObtained {
		add {
			s_on_advertiser_id_obtained += value;
			if (AdvertiserID == null) {
				AndroidDevice.request_advertising_id(new AndroidActionStringCallback(id => {
					AdvertiserID = id;
					s_on_advertiser_id_obtained(AdvertiserID);
				}));
			}
			else {
				value(AdvertiserID);
			}
		}
		remove {
			s_on_advertiser_id_obtained -= value;
		}
	}

	public static string get_vendor_id() {
		return AndroidDevice.VendorId;
	}

	public static bool is_permission_granted(AndroidDangerousPermissions permission) {
		return AndroidDevice.is_permission_granted(AndroidPermissions.get_permission(permission));
	}

	/// <summary>
	/// Asks the user for the permission unless it is granted already; the answer comes through
	/// NativeUtilitiesCallbackManager.
	/// </summary>
	public static void check_and_request_permission(AndroidDangerousPermissions permission) {
		if (is_permission_granted(permission)) {
			NativeUtilitiesCallbackManager.on_request_permissions_result((int)permission, true);
			return;
		}
		AndroidDevice.request_permission(AndroidPermissions.get_permission(permission),
			new AndroidActionCallback(() => NativeUtilitiesCallbackManager.on_request_permissions_result((int)permission, true)),
			new AndroidActionCallback(() => NativeUtilitiesCallbackManager.on_request_permissions_result((int)permission, false)));
	}
}
