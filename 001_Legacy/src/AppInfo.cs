/*
 * Serves read-only build settings set in the inspector: the version number and strings, the app
 * type, and the pro and Amazon-unlocked flags. Every property reads from the one cached asset that
 * Instance loads on first use.
 */
using UnityEngine;

/// <summary>
/// The version of this build, from the "AppInfo" settings asset in Resources.
/// </summary>
public class AppInfo : ScriptableObject
{
    private const string RESOURCE_PATH = "AppInfo";

    private static AppInfo s_instance = null;

    [SerializeField]
    private float m_version = 0f;

    [SerializeField]
    private string m_version_string = string.Empty;

    [SerializeField]
    private string m_revision_string = string.Empty;

    [SerializeField]
    private AppType m_app_type = AppType.Vanilla;

    [SerializeField]
    private bool m_pro = false;

    [SerializeField]
    private bool m_amazon_unlocked = false;

    public static AppInfo Instance
    {
        get
        {
            // A null cache triggers a new load on every access, so a missing asset is retried each
            // time rather than remembered. Callers then get null, and reading a property through
            // it throws.
            if (s_instance == null)
            {
                s_instance = Resources.Load(RESOURCE_PATH, typeof(AppInfo)) as AppInfo;
            }
            return s_instance;
        }
    }

    public float Version
    {
        get { return m_version; }
    }

    public string VersionString
    {
        get { return m_version_string; }
    }

    public string RevisionString
    {
        get { return m_revision_string; }
    }

    public AppType AppType
    {
        get { return m_app_type; }
    }

    public bool Pro
    {
        get { return m_pro; }
    }

    public bool AmazonUnlocked
    {
        get { return m_amazon_unlocked; }
    }
}
