using System;

/// <summary>
/// The builds the game ships as: each store and device is a flag, and the groups are masks of them.
/// </summary>
public static class Config
{
    [Flags]
    public enum DistributionType
    {
        None = 0,
        iPhone = 1 << 0,
        iPhonePro = 1 << 1,
        iPad = 1 << 2,
        iPadPro = 1 << 3,
        Google = 1 << 4,
        Amazon = 1 << 5,
        Debug = 1 << 6,

        iOS = iPhone | iPhonePro | iPad | iPadPro,
        Android = Google | Amazon,
        Free = iPhone | iPad | Google | Amazon,
        Pro = iPhonePro | iPadPro,
        AllPlatforms = iOS | Android,
    }

    /// <summary>
    /// True when the distribution and the mask share a flag.
    /// </summary>
    public static bool does_distribution_contain_matching_bits(DistributionType distribution, DistributionType mask)
    {
        return (distribution & mask) != DistributionType.None;
    }
}
