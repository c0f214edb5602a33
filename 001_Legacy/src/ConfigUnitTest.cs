/*
 * Checks, in the editor only, that Config.does_distribution_contain_matching_bits gives the
 * expected yes or no answer for each group distribution paired with each single one. The groups
 * are AllPlatforms, Debug, iOS, Android, Free and Pro. The single values are Debug, iPhone,
 * iPhonePro, iPad, iPadPro, Google and Amazon. Each of the forty-two checks stands alone. A wrong
 * answer only writes an error to the Unity log, so run never throws and always finishes every
 * check; failures show up only in the console.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using DistributionType = Config.DistributionType;

public static class ConfigUnitTest
{
    /// <summary>
    /// Because of Conditional, the compiler drops every call to run unless the UNITY_EDITOR symbol
    /// is defined where the call is compiled, so player builds never execute these checks.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void run()
    {
        // AllPlatforms must match every device and store value (iPhone, iPhonePro, iPad, iPadPro,
        // Google, Amazon) but not Debug. The first check is the only one in this group where a
        // true result is the failure. All seven checks share one message, so a logged failure
        // names the group but not the pair.
        if (Config.does_distribution_contain_matching_bits(DistributionType.AllPlatforms, DistributionType.Debug))
        {
            Debug.LogError("Failed Test! AllPlatforms");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.AllPlatforms, DistributionType.iPhone))
        {
            Debug.LogError("Failed Test! AllPlatforms");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.AllPlatforms, DistributionType.iPhonePro))
        {
            Debug.LogError("Failed Test! AllPlatforms");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.AllPlatforms, DistributionType.iPad))
        {
            Debug.LogError("Failed Test! AllPlatforms");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.AllPlatforms, DistributionType.iPadPro))
        {
            Debug.LogError("Failed Test! AllPlatforms");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.AllPlatforms, DistributionType.Google))
        {
            Debug.LogError("Failed Test! AllPlatforms");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.AllPlatforms, DistributionType.Amazon))
        {
            Debug.LogError("Failed Test! AllPlatforms");
        }

        // The Debug group must match only Debug itself and none of the six device or store values.
        // Its failures are logged under the AllAttributes label, so search the log for that text
        // rather than for Debug.
        if (!Config.does_distribution_contain_matching_bits(DistributionType.Debug, DistributionType.Debug))
        {
            Debug.LogError("Failed Test! AllAttributes");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.Debug, DistributionType.iPhone))
        {
            Debug.LogError("Failed Test! AllAttributes");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.Debug, DistributionType.iPhonePro))
        {
            Debug.LogError("Failed Test! AllAttributes");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.Debug, DistributionType.iPad))
        {
            Debug.LogError("Failed Test! AllAttributes");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.Debug, DistributionType.iPadPro))
        {
            Debug.LogError("Failed Test! AllAttributes");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.Debug, DistributionType.Google))
        {
            Debug.LogError("Failed Test! AllAttributes");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.Debug, DistributionType.Amazon))
        {
            Debug.LogError("Failed Test! AllAttributes");
        }

        // iOS must match the four Apple device values, both free and pro, and must not match
        // Debug, Google or Amazon.
        if (Config.does_distribution_contain_matching_bits(DistributionType.iOS, DistributionType.Debug))
        {
            Debug.LogError("Failed Test! iOS");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.iOS, DistributionType.iPhone))
        {
            Debug.LogError("Failed Test! iOS");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.iOS, DistributionType.iPhonePro))
        {
            Debug.LogError("Failed Test! iOS");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.iOS, DistributionType.iPad))
        {
            Debug.LogError("Failed Test! iOS");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.iOS, DistributionType.iPadPro))
        {
            Debug.LogError("Failed Test! iOS");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.iOS, DistributionType.Google))
        {
            Debug.LogError("Failed Test! iOS");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.iOS, DistributionType.Amazon))
        {
            Debug.LogError("Failed Test! iOS");
        }

        // Android must match only the two store values, Google and Amazon, and none of the Apple
        // device values or Debug.
        if (Config.does_distribution_contain_matching_bits(DistributionType.Android, DistributionType.Debug))
        {
            Debug.LogError("Failed Test! Android");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.Android, DistributionType.iPhone))
        {
            Debug.LogError("Failed Test! Android");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.Android, DistributionType.iPhonePro))
        {
            Debug.LogError("Failed Test! Android");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.Android, DistributionType.iPad))
        {
            Debug.LogError("Failed Test! Android");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.Android, DistributionType.iPadPro))
        {
            Debug.LogError("Failed Test! Android");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.Android, DistributionType.Google))
        {
            Debug.LogError("Failed Test! Android");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.Android, DistributionType.Amazon))
        {
            Debug.LogError("Failed Test! Android");
        }

        // Free cuts across platforms: it must match iPhone, iPad, Google and Amazon but not the
        // Pro device values or Debug.
        if (Config.does_distribution_contain_matching_bits(DistributionType.Free, DistributionType.Debug))
        {
            Debug.LogError("Failed Test! Free");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.Free, DistributionType.iPhone))
        {
            Debug.LogError("Failed Test! Free");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.Free, DistributionType.iPhonePro))
        {
            Debug.LogError("Failed Test! Free");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.Free, DistributionType.iPad))
        {
            Debug.LogError("Failed Test! Free");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.Free, DistributionType.iPadPro))
        {
            Debug.LogError("Failed Test! Free");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.Free, DistributionType.Google))
        {
            Debug.LogError("Failed Test! Free");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.Free, DistributionType.Amazon))
        {
            Debug.LogError("Failed Test! Free");
        }

        // Pro must match only iPhonePro and iPadPro. Together with the Free checks above, every
        // value except Debug falls in exactly one of Free or Pro.
        if (Config.does_distribution_contain_matching_bits(DistributionType.Pro, DistributionType.Debug))
        {
            Debug.LogError("Failed Test! Pro");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.Pro, DistributionType.iPhone))
        {
            Debug.LogError("Failed Test! Pro");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.Pro, DistributionType.iPhonePro))
        {
            Debug.LogError("Failed Test! Pro");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.Pro, DistributionType.iPad))
        {
            Debug.LogError("Failed Test! Pro");
        }
        if (!Config.does_distribution_contain_matching_bits(DistributionType.Pro, DistributionType.iPadPro))
        {
            Debug.LogError("Failed Test! Pro");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.Pro, DistributionType.Google))
        {
            Debug.LogError("Failed Test! Pro");
        }
        if (Config.does_distribution_contain_matching_bits(DistributionType.Pro, DistributionType.Amazon))
        {
            Debug.LogError("Failed Test! Pro");
        }
    }
}
