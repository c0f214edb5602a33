// Stand-in for the cross-promotion service (campaigns for the maker's other games, with their
// images, downloaded from its server). There is no server here: no campaign is ever ready and no
// image is downloaded; the player's level and the impressions counted are kept.
using System.Collections.Generic;
using UnityEngine;

namespace CrossPromotionSystem
{
    public static class CrossPromo
    {
        private static string[] s_placements = new string[0];
        private static int s_impression_count;

        public static int progression_level { get; set; }

        public static bool IsCrossPromotionReady { get { return false; } }

        public static string PackageName { get { return string.Empty; } }

        public static Dictionary<string, Texture> DownloadedTextures { get; } = new Dictionary<string, Texture>();

        public static void setup(string[] placements) { s_placements = placements; }

        public static void increase_campaign_impression_count(int count) { s_impression_count += count; }

        public static void reset_campaign_waterfall() { s_impression_count = 0; }

        /// <summary>With no campaign there is no target to open.</summary>
        public static void redirect_to_target_url(string placement) { Debug.Log("CrossPromo: no campaign for " + placement); }
    }
}
