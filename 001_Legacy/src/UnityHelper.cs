/*
 * Static helpers for Unity objects. They strip every component except mesh rendering parts and
 * Transform from an object or a whole hierarchy, destroy children, re-parent while keeping local
 * scale, read and write a renderer's main texture, roll random chances, and delay an action in a
 * coroutine. The helpers that take a GameObject, Component or Transform return early when it is
 * null.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class UnityHelper
{
    public static void destroy_non_visual_components(GameObject game_object, params System.Type[] excluded_types)
    {
        if (game_object == null)
        {
            return;
        }
        Component[] components = game_object.GetComponents<Component>();
        Type type = null;
        foreach (Component component in components)
        {
            type = component.GetType();
            // Matching is by exact type, here and for excluded_types, so a subclass of a listed
            // type is still destroyed; Transform must always stay on a GameObject.
            if (type == typeof(MeshRenderer) || type == typeof(MeshFilter) || type == typeof(Transform))
            {
                continue;
            }
            if (excluded_types != null && excluded_types.Length > 0)
            {
                bool skip = Array.FindIndex(excluded_types, delegate(Type x)
                {
                    return x != null && x == type;
                }) >= 0;
                if (skip)
                {
                    continue;
                }
            }
            GameObject.Destroy(component);
        }
    }

    public static void destroy_non_visual_components(Component component)
    {
        if (component == null)
        {
            return;
        }
        // Calls the overload with no excluded types, so only MeshRenderer, MeshFilter and
        // Transform survive.
        destroy_non_visual_components(component.gameObject);
    }

    public static void destroy_non_visual_components_recursive(GameObject game_object, params System.Type[] excluded_types)
    {
        if(game_object == null)
        {
            return;
        }
        Transform game_object_transform = game_object.transform;
        // Children are stripped before their parent, depth first, and excluded_types is passed
        // down unchanged to every level.
        foreach (Transform child in game_object_transform)
        {
            destroy_non_visual_components_recursive(child.gameObject, excluded_types);
        }
        destroy_non_visual_components(game_object, excluded_types);
    }

    public static void destroy_children(GameObject game_object)
    {
        if (game_object == null)
        {
            return;
        }
        foreach (Transform child in game_object.transform)
        {
            // Destroying while iterating is possible because Destroy takes effect only later in
            // the frame, so the child list does not change during the loop.
            GameObject.Destroy(child.gameObject);
        }
    }

    public static void set_parent_preserve_scale(Transform target_transform, Transform parent_transform)
    {
        if (target_transform == null || parent_transform == null)
        {
            return;
        }
        Vector3 scale = target_transform.localScale;
        // Assigning parent keeps the world transform and rewrites localScale to match it;
        // restoring the saved value keeps the old local scale instead. For example, with a local
        // scale of 1 under a new parent of scale 2, the world scale becomes 2.
        target_transform.parent = parent_transform;
        target_transform.localScale = scale;
    }

    /// <summary>
    /// Returns the main texture of the object's renderer material, or null if there is none
    /// </summary>
    /// <param name="game_object"></param>
    public static Texture2D get_texture(GameObject game_object)
    {
        if (game_object == null)
        {
            return null;
        }
        Renderer renderer = game_object.GetComponent<Renderer>();
        if (renderer == null || renderer.material == null)
        {
            return null;
        }
        // The "as" cast yields null when the main texture is not a Texture2D.
        return renderer.material.mainTexture as Texture2D;
    }

    /// <summary>
    /// Sets the main texture of the object's renderer material
    /// </summary>
    /// <param name="game_object"></param>
    /// <param name="texture"></param>
    public static void set_texture(GameObject game_object, Texture2D texture)
    {
        if (game_object == null)
        {
            return;
        }
        // Reading renderer.material gives this renderer its own material instance, so the new
        // texture affects only this renderer.
        Renderer renderer = game_object.GetComponent<Renderer>();
        if (renderer == null || renderer.material == null)
        {
            return;
        }
        renderer.material.mainTexture = texture;
    }

    public static bool get_random_chance_from_percentage(int percent_chance)
    {
        if (percent_chance > 100 || percent_chance < 0)
        {
            return false;
        }
        // Note: Per Unity Documentation
        // Returns a random integer within [min, max). This means that max will never be returned - ONLY exclusive results.
        // From: http://docs.unity3d.com/Documentation/ScriptReference/Random.Range.html
        int total_chance = UnityEngine.Random.Range(1, 101);
        // Range(1, 101) yields 1 to 100. With percent_chance 30, the 30 rolls from 1 to 30 pass; 0
        // never passes and 100 always passes.
        return total_chance <= percent_chance;
    }

    /// <summary>
    /// Returns a random chance based on a float between 0.0f and 1.0f
    /// </summary>
    /// <param name="percentage"></param>
    /// <returns></returns>
    public static bool get_random_chance_from_0_to_1(float percentage)
    {
        // Out-of-range values and exactly 0 return false; Random.value can return 1.0, so a
        // percentage of 1 always passes.
        if (percentage > 1.0f || percentage < 0.0f)
        {
            return false;
        }
        else if (percentage == 0.0f)
        {
            return false;
        }
        return UnityEngine.Random.value <= percentage;
    }

    /// <summary>
    /// A delay above zero waits that many seconds; otherwise, a call without end_of_frame waits one
    /// fixed update. end_of_frame then adds a wait for the end of the frame, so a delay of 0 with
    /// end_of_frame true waits only for the end of the frame.
    /// </summary>
    private static IEnumerator wait_routine(System.Action action, float delay, bool end_of_frame)
    {
        if (delay > 0.0f)
        {
            yield return new WaitForSeconds(delay);
        }
        else if (!end_of_frame)
        {
            yield return new WaitForFixedUpdate();
        }

        if (end_of_frame)
        {
            yield return new WaitForEndOfFrame();
        }

        action();
    }
}
