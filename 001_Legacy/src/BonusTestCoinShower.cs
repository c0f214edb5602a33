/*
 * Meets its conditions as soon as any tracked collider holds a puzzle piece, a prize or a
 * non-basic coin. It has no cooldown check and keeps the base Awake, so its weight is loaded and
 * saved.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusTestCoinShower : BonusTest
{
  [SerializeField]
  protected ItemCollisionTracker[] m_item_colliders;

  public override bool conditions_are_met()
  {
    int length = this.m_item_colliders.Length;
    for (int index = 0; index < length; ++index)
    {
      int count = this.m_item_colliders[index].Items.Count;
      for (int slab_id = 0; slab_id < count; ++slab_id)
      {
        List<ItemCollectable> items = this.m_item_colliders[index].Items;
        // && binds tighter than ||, so this reads as Puzzle, or Prize, or a Coin whose GroupId is
        // not Basic.
        if (items[slab_id].SystemId == "Puzzle" || items[slab_id].SystemId == "Prize" || items[slab_id].SystemId == "Coin" && items[slab_id].GroupId != "Basic")
          return true;
      }
    }
    return false;
  }
}
