/*
 * Tests platform and session behaviour: the app info and platform flags of the default build, how
 * the installer and runtime platform change them, the aspect ratio choice, pause and resume
 * events, permission requests, the advertiser id, and metrics tracked before start. Both classes
 * derive from EngineTest, so each test begins on a fresh engine and data folder. Tests that change
 * the installer, the platform or the device's grant setting restore them in finally blocks,
 * because the other tests expect the defaults.
 */
using System.Collections.Generic;
using CoreTech.NativeUtilities;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlatformTests : EngineTest
    {
        [Fact]
        public void AppInfo_loads_from_resources_with_the_shipped_version_and_names_the_build()
        {
            // The version read from resources is 4.2, both as a float and as a string.
            Assert.Equal(4.2f, AppInfo.Instance.Version);
            Assert.Equal("4.2", AppInfo.Instance.VersionString);
            // Platforms.platform is compared with both Android and AndroidPlayer, so both
            // assertions pass only if those two values are equal.
            Assert.Equal(Platform.Android, Platforms.platform);
            Assert.Equal(Platform.AndroidPlayer, Platforms.platform);
            Assert.True(Platforms.IsVanilla);
            Assert.False(CoinDozerPlatforms.IsPro);
            Assert.False(Platforms.IsAmazon);
            Assert.False(AppIDs.has_string_id(ValidAppIDs.MoPubBannerID));
        }

        [Fact]
        public void The_store_and_the_device_decide_amazon_and_ios()
        {
            try
            {
                // With the installer set to Amazon's name and the platform still Android, IsAmazon
                // becomes true.
                Application.installerName = Platforms.AMAZON_INSTALLER_NAME;
                Assert.True(Platforms.IsAmazon);
                // Once the platform is iPhone, IsAmazon is false although the installer is
                // unchanged, so IsAmazon also depends on the platform.
                Application.platform = RuntimePlatform.IPhonePlayer;
                Assert.True(Platforms.IsiOS);
                Assert.Equal(Platform.iPhone, Platforms.platform);
                Assert.False(Platforms.IsAmazon);
            }
            finally
            {
                // The Play store installer and Android are restored as the defaults that the first
                // test checks.
                Application.installerName = "com.android.vending";
                Application.platform = RuntimePlatform.Android;
            }
        }

        [Fact]
        public void The_aspect_ratio_is_the_closest_tuned_shape_either_way_up()
        {
            // Portrait and landscape sizes map to the same shapes: 1920/1080 ≈ 1.78 is 16:9,
            // 2048/1536 ≈ 1.33 is 4:3, and 2436/1125 ≈ 2.165 is closest to 19.5/9 ≈ 2.167.
            Assert.Equal(MPTKAspectRatio.a16_9, AspectRatios.GetAspectRatio(1080, 1920));
            Assert.Equal(MPTKAspectRatio.a4_3, AspectRatios.GetAspectRatio(2048, 1536));
            Assert.Equal(MPTKAspectRatio.a19_5_9, AspectRatios.GetAspectRatio(1125, 2436));
        }
    }

    public class SessionTests : EngineTest
    {
        [Fact]
        public void A_resume_starts_a_new_session_unless_an_ad_held_it_and_the_logoff_time_is_kept()
        {
            List<string> events = new List<string>();
            SessionManager.OnApplicationPauseEvent += start_new => events.Add("pause " + start_new);
            SessionManager.OnNewSessionCleanUpEvent += () => events.Add("clean up");
            SessionManager.OnApplicationResumeEvent += new_session => events.Add("resume " + new_session);
            // The logoff tracker is initialised before the pauses, and the test then expects its
            // logoff key to have been saved.
            Singleton<LogoffTimeTracking>.Instance.init();

            // With start_new_session_on_resume at its default, a pause and resume report True and
            // run the clean up between them.
            Engine.SetPaused(true);
            Engine.SetPaused(false);
            // With the flag cleared, the next pause and resume report False and skip the clean up.
            SessionManager.start_new_session_on_resume = false;
            Engine.SetPaused(true);
            Engine.SetPaused(false);

            Assert.Equal(new[] { "pause True", "clean up", "resume True", "pause False", "resume False" }, events);
            Assert.True(SaveSystemHelper.has_key(LogoffTimeTracking.LOGOFF_TIME_SAVE_KEY));
            // The flag is back to true after that resume, so clearing it holds only one resume.
            Assert.True(SessionManager.start_new_session_on_resume);
        }

        [Fact]
        public void A_permission_request_is_answered_through_the_callback_events()
        {
            List<string> answers = new List<string>();
            NativeUtilitiesCallbackManager.OnRequestPermissionsResultGranted += p => answers.Add("granted " + p);
            NativeUtilitiesCallbackManager.OnRequestPermissionsResultDenied += p => answers.Add("denied " + p);
            try
            {
                // The first request is made while UserGrantsRequests is false, so it is denied;
                // the second, made after the flag is set, is granted.
                DeviceUtilities.check_and_request_permission(AndroidDangerousPermissions.ACCESS_COARSE_LOCATION);
                Device.AndroidDevice.UserGrantsRequests = true;
                DeviceUtilities.check_and_request_permission(AndroidDangerousPermissions.CAMERA);

                Assert.Equal(new[] { "denied ACCESS_COARSE_LOCATION", "granted CAMERA" }, answers);
                Assert.True(DeviceUtilities.is_permission_granted(AndroidDangerousPermissions.CAMERA));
                // The device records the full Android permission name for the first request.
                Assert.Equal("android.permission.ACCESS_COARSE_LOCATION", Device.AndroidDevice.RequestedPermissions[0]);
            }
            finally
            {
                Device.AndroidDevice.UserGrantsRequests = false;
            }
        }

        [Fact]
        public void A_listener_added_after_the_advertiser_id_is_known_gets_it_at_once()
        {
            List<string> ids = new List<string>();
            // The id is already known when the handlers are added, so each addition calls its
            // handler at once: two additions give two calls with the same id.
            DeviceUtilities.OnAdvertiserIDObtained += ids.Add;
            DeviceUtilities.OnAdvertiserIDObtained += ids.Add;

            Assert.Equal(2, ids.Count);
            Assert.False(string.IsNullOrEmpty(ids[0]));
            Assert.Equal(ids[0], ids[1]);
            Assert.Equal(ids[0], DeviceUtilities.AdvertiserID);
            // The vendor id is a different value from the advertiser id.
            Assert.NotEqual(ids[0], DeviceUtilities.get_vendor_id());
        }

        [Fact]
        public void Events_tracked_before_the_metrics_start_are_recorded_once_it_starts()
        {
            // Clearing Instance returns metrics to the state before initialisation.
            Metrics.Instance = null;
            Metrics.track_event(new MetricEventData("VariableDownloadTimeout", "Performance", "LeanPlum", null));
            // Instance is read again after being set to null and is not null here; the early event
            // has not been tracked yet.
            Assert.Empty(Metrics.Instance.TrackedEvents);

            // After initialize the held event is tracked before the new one, and the user id is in
            // the global event data.
            Metrics.initialize("player-1", true);
            Metrics.track_event(new MetricEventData("Plugins", "Performance", new Dictionary<string, string> { { "time", "2" } }));

            Assert.Equal(new[] { "VariableDownloadTimeout", "Plugins" }, Metrics.Instance.TrackedEvents.ConvertAll(e => e.Name));
            Assert.Contains("\"user_id\":\"player-1\"", Metrics.Instance.GlobalEventDataJsonString);
        }
    }
}
