/*
 * Scene component holding one interstitial's configuration. Each instance adds itself to a static
 * list on Awake, and the interstitial base constructor finds it by identifier.
 */
using System.Collections.Generic;
using UnityEngine;

public class InternalInterstitialIAPSerialData : MonoBehaviour
{
    [SerializeField] private string m_identifier;
    [SerializeField] private string m_ab_variable_name;
    [SerializeField] private ResourceID m_interstitial_resource_id;
    [SerializeField] private string m_offer_name;
    [SerializeField] private float m_dismiss_time;
    [SerializeField] private float m_dismiss_warning_time;

    /// <summary>
    /// Filled only from Awake, so an interstitial constructed before its matching component has
    /// awoken gets no data.
    /// </summary>
    private static List<InternalInterstitialIAPSerialData> s_serial_data_list =
        new List<InternalInterstitialIAPSerialData>();

    public string Identifier {
        get { return m_identifier; }
    }

    public string AbVariableName {
        get { return m_ab_variable_name; }
    }

    public ResourceID InterstitialResourceId {
        get { return m_interstitial_resource_id; }
    }

    public string OfferName {
        get { return m_offer_name; }
    }

    public float DismissTime {
        get { return m_dismiss_time; }
    }

    public float DismissWarningTime {
        get { return m_dismiss_warning_time; }
    }

    private void Awake()
    {
        add_serial_data(this);
    }

    private static void add_serial_data(InternalInterstitialIAPSerialData data)
    {
        // The first registration wins; a later component with the same identifier is ignored, not
        // swapped in.
        if (!s_serial_data_list.Exists((x) => { return x.Identifier == data.Identifier; }))
        {
            s_serial_data_list.Add(data);
        }
    }

    public static InternalInterstitialIAPSerialData get_serial_data(string identifier)
    {
        // Find returns null when nothing matches, which the base constructor treats as
        // unconfigured and stops setup.
        InternalInterstitialIAPSerialData serial_data = s_serial_data_list.Find(
                                                            (x) => { return x.Identifier == identifier; });
        return serial_data;
    }
}
