using UnityEngine;

/// <summary>
/// A UI callback: the index and object the calling element passes on.
/// </summary>
public delegate void CallbackRegistryDelegate(int index, GameObject game_object);
