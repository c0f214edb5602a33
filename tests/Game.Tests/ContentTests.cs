/*
 * Checks that asset bundle setup deletes cached bundle files only once, records this under a saved
 * flag, and on later setups loads the cached files after a wait. CachedBundle writes a placeholder
 * file named after the bundle id into DataPath/DLC, creating the folder first.
 */
using System.IO;
using CoreTech;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ContentTests : EngineTest
    {
        private string CachedBundle(string bundle_id)
        {
            string folder = Path.Combine(DataPath, "DLC");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, bundle_id);
            File.WriteAllText(file, "bundle");
            return file;
        }

        [Fact]
        public void The_first_setup_purges_the_bundle_cache_and_later_ones_load_the_cached_bundles()
        {
            // On the first setup the purge flag is not yet saved, so the cached file is deleted.
            string file = CachedBundle("seasonal_halloween");
            AssetBundleManager.setup();
            Assert.False(File.Exists(file));
            Assert.True(SaveSystem.get_bool("AssetBundleManager.BundlesPurged"));

            // After the purge flag is saved, a new file with the same name survives setup and
            // counts as available on disk, but it is not yet loaded.
            CachedBundle("seasonal_halloween");
            AssetBundleManager.setup();
            Assert.True(AssetBundleManager.is_available_on_disk(AssetBundleType.SeasonalHalloween));
            Assert.False(DownloadManager.Instance.is_bundle_loaded("seasonal_halloween"));

            // With no content server the system never becomes ready, so the cache loads after the wait.
            Engine.RunSeconds(10.5f);
            Assert.True(DownloadManager.Instance.is_bundle_loaded("seasonal_halloween"));
            // The loaded bundle takes its name from its id.
            Assert.Equal("seasonal_halloween", AssetBundleManager.get_asset_bundle(AssetBundleType.SeasonalHalloween).name);
        }
    }
}
