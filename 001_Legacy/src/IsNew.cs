using UnityEngine;

/// <summary>
/// Marks an item just put on the board that is not a coin, so a shake moves it as it moves coins.
/// </summary>
public class IsNew : MonoBehaviour
{
}
