using UnityEngine;

/// <summary>
/// Marks an item just put on the board that is not a coin, so a shake leaves it alone.
/// </summary>
public class IsNew : MonoBehaviour
{
}
