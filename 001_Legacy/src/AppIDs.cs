using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ids this build is registered under with outside services, by name, from the "AppIDs"
/// settings asset in Resources. A name the asset does not list has no id, and its service is not set up.
/// </summary>
public class AppIDs : ScriptableObject
{
    [Serializable]
    public class AppID
    {
        public string m_name = string.Empty;
        public string m_id = string.Empty;
    }

    private const string RESOURCE_PATH = "AppIDs";

    private static AppIDs s_instance = null;

    [SerializeField]
    private List<AppID> m_app_ids = new List<AppID>();

    private static AppIDs Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = Resources.Load(RESOURCE_PATH, typeof(AppIDs)) as AppIDs;
            }
            return s_instance;
        }
    }

    public static string InternalCrossPromotionID
    {
        get { return get_string_id(ValidAppIDs.InternalCrossPromotionID); }
    }

    public static string MoPubBannerID
    {
        get { return get_string_id(ValidAppIDs.MoPubBannerID); }
    }

    public static string MoPubInterstitialID
    {
        get { return get_string_id(ValidAppIDs.MoPubInterstitialID); }
    }

    public static string get_app_id_name_by_enum(ValidAppIDs id)
    {
        return id.ToString();
    }

    public static bool has_string_id(ValidAppIDs id)
    {
        return has_string_id(get_app_id_name_by_enum(id));
    }

    public static bool has_string_id(string name)
    {
        return !string.IsNullOrEmpty(get_string_id(name));
    }

    public static string get_string_id(ValidAppIDs id)
    {
        return get_string_id(get_app_id_name_by_enum(id));
    }

    /// <summary>
    /// The id listed under the name; empty when there is none.
    /// </summary>
    public static string get_string_id(string name)
    {
        AppIDs instance = Instance;
        if (instance != null)
        {
            foreach (AppID app_id in instance.m_app_ids)
            {
                if (app_id.m_name == name)
                {
                    return app_id.m_id;
                }
            }
        }
        return string.Empty;
    }
}
