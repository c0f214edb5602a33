using UnityEngine;

/// <summary>
/// Enable this game object if the current selected mystery box matches the reward id.
/// 
/// Note: Important to only happen in Awake or Start. If this were placed in Updates,
/// the mystery box reward identifier could change what would enable the game object.
/// </summary>
public class MysteryBoxGameObjectEnable : MonoBehaviour
{
    /// <summary>
    /// This is checked once on Awake; with no current reward, the object keeps its scene active
    /// state.
    /// </summary>
    private void Awake()
    {
        if (MonoBehaviourSingleton<MysteryBoxManager>.Instance.CurrentReward == null)
        {
            return;
        }

        gameObject.SetActive(MonoBehaviourSingleton<MysteryBoxManager>.Instance.CurrentReward.Identifier == m_reward_id);
    }

    [SerializeField]
    private string m_reward_id = string.Empty;
}
