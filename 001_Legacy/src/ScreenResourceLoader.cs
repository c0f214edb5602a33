/*
 * Swaps screen resources on the menu system's before-screen-change event. It first unloads or
 * closes the resource of the screen being left, then loads or opens the one being entered. Screens
 * are configured in an inspector array and matched by screen type and an optional machine id. Each
 * loaded entry is tracked in a dictionary keyed by screen type until that screen is left. Dialog
 * entries go through DialogManager instead of their loader, and a shared default background is
 * shown only on the screens listed for it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using System.Linq;
using System;

public class ScreenResourceLoader : MonoBehaviourSingleton<ScreenResourceLoader>
{
    // properities //////
    [SerializeField]
    private Transform m_screen_parent;

    /// <summary>
    /// Several entries may share a screen type. get_data_from_type returns the first one that
    /// matches the current machine or has no machine id, so array order matters.
    /// </summary>
    [SerializeField]
    private ScreenResourceData[] m_screen_resource_data;

    // Default screen background
    [SerializeField]
    private GameObject m_default_screen_background;

    /// <summary>
    /// Screens on which m_default_screen_background is set active; it is hidden on every other
    /// screen.
    /// </summary>
    [SerializeField]
    private ScreenType[] m_default_background_screens;

    // members //////
    private Dictionary<ScreenType, ResourceLoader> m_active_screens = new Dictionary<ScreenType, ResourceLoader>();

    // methods //////
    private void Awake()
    {
        // The listener is subscribed here and removed in OnDestroy.
        Instance = this;

        // Connect listeners
        Menus.on_before_screen_change_event += on_before_screen_change_listener;
    }

    private void OnDestroy()
    {
        // Disconnect listeners
        Menus.on_before_screen_change_event -= on_before_screen_change_listener;
    }

    /// <summary>
    /// The Conditional attribute removes calls to this method from builds where UNITY_EDITOR is not
    /// defined.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    private void validity_checks()
    {
        if (m_screen_parent == null)
        {
            Debug.LogError("m_screen_parent is null!", this);
        }

        if (!Utility.validity_check_array(m_screen_resource_data, this))
        {
            Debug.LogError("m_screen_resource_data is invalid.", this);
        }
        
        // The array holds only the enum's declared values, so a serialized integer that no longer
        // matches any member is reported as deprecated.
        ScreenType[] all_types = Enum.GetValues(typeof(ScreenType)) as ScreenType[];
        for (int ii = 0; ii < m_screen_resource_data.Length; ++ii)
        {
            // The enum's default value counts as unset.
            if (m_screen_resource_data[ii].Screen == default(ScreenType))
            {
                Debug.LogError("m_screen_resource_data[" + ii + "].Screen is invalid", this);
            }
            else if (!all_types.Any(x => x == m_screen_resource_data[ii].Screen))
            {
                Debug.LogError("m_screen_resource_data[" + ii + "].Screen has a deprecated value of " + (int)m_screen_resource_data[ii].Screen, this);
            }
        }
    }

    public ScreenResourceData get_data_from_type(ScreenType screen_type)
    {
        for (int ii = 0; ii < m_screen_resource_data.Length; ++ii)
        {
            ScreenResourceData data = m_screen_resource_data[ii];
            
            if (data.Screen == screen_type)
            {
                // An empty machine id acts as a wildcard. Take entries [A with id X, A with no
                // id]: on machine Y the lookup falls through to the second entry, and on machine X
                // the first one wins.
                if (string.IsNullOrEmpty(data.MachineId) || (data.MachineId == MachineProxy.CurrentMachineIdentifier))
                {
                    return data;
                }
            }
        }

        // Null means the screen has no managed resource, so callers neither unload nor load
        // anything for it.
        return null;
    }

    // Delegates /////////
    private void on_before_screen_change_listener(ScreenType screen_before_change, ScreenType screen_after_change, bool forced_transition)
    {
        // Removal is deferred because a Dictionary cannot be modified while it is being
        // enumerated.
        List<ScreenType> screens_to_remove = new List<ScreenType>();

        // Toggle default screen background on/off
        if (m_default_screen_background != null)
        {
            bool on_screen = false;
            foreach (ScreenType screen_in_default_background_list in m_default_background_screens)
            {
                if (screen_in_default_background_list == screen_after_change)
                {
                    on_screen = true;
                    break;
                }
            }

            // This is set on every change, so leaving a listed screen for an unlisted one hides
            // the background.
            m_default_screen_background.SetActive(on_screen);
        }

        // Unload current screen
        ScreenResourceData current_screen_data = get_data_from_type(screen_before_change);
        if (current_screen_data != null)
        {
            foreach (KeyValuePair<ScreenType, ResourceLoader> current_screens in m_active_screens)
            {
                if (current_screens.Key == screen_before_change)
                {
                    if (current_screen_data.IsDialog)
                    {
                        // A dialog is closed only if its loader has produced a cached resource.
                        if (current_screens.Value != null
                            && current_screens.Value.CachedResource != null)
                        {
                            MonoBehaviourSingleton<DialogManager>.Instance.close(current_screens.Value.CachedResource);
                        }
                    }
                    else
                    {
                        // Non-dialog entries are unloaded through the loader that was stored when
                        // the screen was loaded.
                        current_screens.Value.unload();
                    }

                    // Mark screen to remove
                    screens_to_remove.Add(current_screens.Key);

                    // Stops at the first match, which is enough because dictionary keys are
                    // unique.
                    break; // only allow 1 screen for now
                }
            }
        }

        // Remove marked screens
        for (int marked = 0; marked < screens_to_remove.Count; ++marked)
        {
            m_active_screens.Remove(screens_to_remove[marked]);
        }

        // Load screen
        ScreenResourceData next_screen_data = get_data_from_type(screen_after_change);
        if (next_screen_data != null)
        {
            ResourceLoader loader = next_screen_data.ResourceLoader;

            // An entry with no loader is not tracked, so leaving that screen later finds nothing
            // to unload.
            if (loader != null)
            {
                if (next_screen_data.IsDialog)
                {
                    // Dialogs are opened by DialogManager from the loader, not loaded here.
                    MonoBehaviourSingleton<DialogManager>.Instance.open_from_loader(loader);
                }
                else
                {
                    loader.load();
                }

                // Dictionary.Add throws on a duplicate key, so no entry for this type may still be
                // present. When the screen before and after the change is the same, the removal
                // above clears it first.
                m_active_screens.Add(next_screen_data.Screen, loader);
            }
        }
    }

    ////// classes ///////
    [System.Serializable]
    public class ScreenResourceData
    {
        // properties //////
        public ScreenType Screen { get { return m_screen; } }
        public ResourceLoader ResourceLoader { get { return m_or_resource_loader; } }
        public string MachineId { get { return m_machine_id; } }
        public bool IsDialog { get { return m_is_dialog; } }

        // Editor Fields /////
        [SerializeField]
        private ScreenType m_screen;

        [SerializeField]
        private ResourceLoader m_or_resource_loader;

        [SerializeField]
        private string m_machine_id;
        
        [SerializeField]
        private bool m_is_dialog;
    }
}
