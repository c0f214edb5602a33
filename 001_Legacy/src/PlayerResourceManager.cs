/*
 * Keeps one PlayerResource per resource type, gathered from child components, and routes reads,
 * additions, removals and display names through it. Each public query falls back to 0, false, null
 * or an empty string when the type is Invalid or has no registered component. Coins from sold
 * prizes arrive through an event subscribed in init, which must run before any other call so that
 * the table is filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerResourceManager : MonoBehaviourSingleton<PlayerResourceManager>
{
    Dictionary<PlayerResourceType, PlayerResource> m_player_resources = new Dictionary<PlayerResourceType, PlayerResource>();

    #region Initialization
    /// <summary>
    /// Calling this again would subscribe the prize-sold listener a second time.
    /// </summary>
    public void init()
    {
        StopwatchHelper.Start(string.Empty);

        //listen for events
        Collection.on_prize_sold_event += collection_on_prize_sold_listener;

        // Only active children are found, because includeInactive defaults to false; if two
        // components share a type, the later one in the array wins.
        PlayerResource[] player_resources_array = GetComponentsInChildren<PlayerResource>();
        foreach (PlayerResource p in player_resources_array)
        {
            m_player_resources[p.PlayerResourceType] = p;
        }

        // Each resource is initialized only after the whole table has been filled.
        foreach (KeyValuePair<PlayerResourceType, PlayerResource> pair in m_player_resources)
        {
            pair.Value.init();
        }

        StopwatchHelper.Stop(string.Empty);
    }
    #endregion

    #region Events responses
    void collection_on_prize_sold_listener(int sell_value)
    {
        add_amount(PlayerResourceType.PrimaryCurrency, sell_value, PlayerResourceChangeType.SellPrize);
    }
    #endregion

    #region Saving and Loading
    public string get_save_key(PlayerResourceType resource_type)
    {
        PlayerResource player_resource = get_resource(resource_type);
        if (player_resource == null)
        {
            return null;
        }
        else
        {
            return player_resource.SaveKey;
        }
    }
    #endregion

    public int get_amount(PlayerResourceType resource_type)
    {
        PlayerResource player_resource = get_resource(resource_type);
        if (player_resource == null)
        {
            return 0;
        }
        else
        {
            return player_resource.Amount;
        }
    }

    public bool has_amount(PlayerResourceType resource_type, int quantity = 1)
    {
        PlayerResource player_resource = get_resource(resource_type);
        if (player_resource == null)
        {
            return false;
        }
        else
        {
            return player_resource.has_amount(quantity);
        }
    }

    /// <summary>
    /// Only positive deltas change anything; zero, negative, Invalid or unregistered types return
    /// silently, and spending goes through remove_amount.
    /// </summary>
    public void add_amount(PlayerResourceType resource_type, int delta, PlayerResourceChangeType change_type, string metrics_source = null, string metrics_id = null)
    {
        if (delta == 0)
        {
            return;
        }

        if (delta < 0)
        {
            return;
        }

        PlayerResource player_resource = get_resource(resource_type);
        if (player_resource == null)
        {
            return;
        }

        player_resource.change_amount(delta, change_type, metrics_source, metrics_id);
    }

    /// <summary>
    /// Returns true only if the positive delta was deducted; a balance below the delta leaves the
    /// amount unchanged and returns false.
    /// </summary>
    public bool remove_amount(PlayerResourceType resource_type, int delta, PlayerResourceChangeType change_type, string metrics_source = null, string metrics_id = null)
    {
        if (delta == 0)
        {
            return false;
        }

        if (delta < 0)
        {
            return false;
        }

        PlayerResource player_resource = get_resource(resource_type);
        if (player_resource == null)
        {
            return false;
        }

        if (player_resource.has_amount(delta))
        {
            player_resource.change_amount(-delta, change_type, metrics_source, metrics_id);
            return true;
        }
        
        return false;
    }

    public string get_name_singular(PlayerResourceType resource_type)
    {
        PlayerResource player_resource = get_resource(resource_type);
        if (player_resource == null)
        {
            return string.Empty;
        }
        else
        {
            return player_resource.NameSingular;
        }
    }

    public string get_name_plural(PlayerResourceType resource_type)
    {
        PlayerResource player_resource = get_resource(resource_type);
        if (player_resource == null)
        {
            return string.Empty;
        }
        else
        {
            return player_resource.NamePlural;
        }
    }

    /// <summary>
    /// Uses the singular name only when the absolute delta is 1: -1 gives "-1 " plus the singular,
    /// and 5 gives "5 " plus the plural.
    /// </summary>
    public string get_name(PlayerResourceType resource_type, int delta)
    {
        PlayerResource player_resource = get_resource(resource_type);
        if (player_resource == null)
        {
            return string.Empty;
        }
        else
        {
            return string.Format("{0} {1}", delta, (Mathf.Abs(delta) == 1 ? player_resource.NameSingular : player_resource.NamePlural));
        }
    }

    #region Helper Methods
    /// <summary>
    /// Returns null for Invalid without a lookup, and also for unregistered types, because
    /// TryGetValue sets the out value to null on a miss.
    /// </summary>
    PlayerResource get_resource(PlayerResourceType resource_type)
    {
        PlayerResource player_resource = null;
        if (resource_type != PlayerResourceType.Invalid &&
            !m_player_resources.TryGetValue(resource_type, out player_resource))
        {
        }

        return player_resource;
    }
    #endregion

    #region Mono
    void Awake()
    {
        Instance = this;
    }
    #endregion
}
