using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represents a light within the slots mini game, with the ability to be enabled or disabled via trigger.
/// The light is turned on to make obstacles visible in the scene, but off in the game so it doesn't
/// affect the main menu lighting in the scene.
/// </summary>
public class MiniGameSlotsLight : MonoBehaviour
{
    /// <summary>To enable and disable to hide all obstacles within the game normally</summary>
    public void set_light_enabled(bool is_enabled, int unique_source = 0)
    {
        // Positive sources are tracked per id so a repeated call with the same state does not
        // change the count; zero or negative sources, such as triggers, always add or subtract
        // one.
        if (unique_source > 0)
        {
            // Attempt to find the source
            bool found = false;
            for (int i = 0; i < m_trigger_ids.Count; i++)
            {
                if (m_trigger_ids[i].First == unique_source)
                {
                    if (m_trigger_ids[i].Second != is_enabled)
                    {
                        // Make sure this light is indeed disabled when intended, makes it easier to debug
                        m_trigger_ids[i].Second = is_enabled;
                    }
                    else
                    {
                        // Nothing to do here, return
                        return;
                    }

                    found = true;
                    break;
                }
            }

            // Did not find matching source
            if (!found)
            {
                // Disabling an unknown source is ignored, so it cannot push the count below what
                // was enabled.
                if (!is_enabled)
                {
                    // Since we didn't find any disabling of this, we should simply return.
                    return;
                }

                m_trigger_ids.Add(new Utility.Pair<int, bool>(unique_source, is_enabled));
            }
        }

        // Update the total count
        m_light_enabled_counter += is_enabled ? 1 : -1;

        // A counter rather than a flag keeps the light on while any source, such as overlapping
        // triggers, still holds it on.
        CachedRenderer.enabled = (m_light_enabled_counter > 0);

        if (m_glow_sprite != null)
        {
            m_glow_sprite.gameObject.SetActive(m_light_enabled_counter > 0);
        }
    }

    /// <summary>Unity callback when the light enters a trigger collider</summary>
    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(kLightTriggerTag))
        {
            set_light_enabled(true);
        }
    }

    /// <summary>Unity callback when the light exits a trigger collider</summary>
    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(kLightTriggerTag))
        {
            set_light_enabled(false);
        }
    }
    
    private UISprite m_glow_sprite = null;

    private Renderer m_cached_renderer = null;

    private const string kLightTriggerTag = "LightTrigger";
    private int m_light_enabled_counter = 0;
    /// <summary>
    /// Each pair is a source id and its last state; entries are never removed, only flipped.
    /// </summary>
    private List<Utility.Pair<int, bool>> m_trigger_ids = new List<Utility.Pair<int, bool>>(2);

    #region Class Internals

    /// <summary>The slots mini game is spawned within the Main Menu and takes advantage of the same
    /// lighting. This light needs to be toggled off to avoid making the Main Menu lighting
    /// in the background from becoming too bright.</summary>
    private Renderer CachedRenderer
    {
        get
        {
            if (m_cached_renderer == null)
            {
                m_cached_renderer = GetComponent<Renderer>();
            }
            return m_cached_renderer;
        }
    }

    /// <summary>
    /// The renderer starts off, so the light only shows once a source turns it on.
    /// </summary>
    public void Awake()
    {
        // Disable the shadow light component
        CachedRenderer.enabled = false;
        m_glow_sprite = gameObject.GetComponentInChildren<UISprite>();
        if (m_glow_sprite != null)
        {
            m_glow_sprite.gameObject.SetActive(false);
        }
    }

    #endregion
}
