/*
 * Checks that selecting the same prize twice in the collection info widget leaves one kinematic
 * copy at the widget's spawn point, scaled by the widget's multiplier, while the prize itself
 * keeps moving under physics.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static UnitTest.UnityUnitTestHelper;

namespace Game.Tests
{
    public class CollectionTests : EngineTest
    {
        [Fact]
        public void The_info_widget_shows_one_still_copy_of_the_selected_prize_placed_for_the_widget()
        {
            Transform spawn_point = new GameObject("spawn").transform;
            spawn_point.SetParent(new GameObject("widget").transform);
            spawn_point.localPosition = new Vector3(1f, 2f, 0f);
            CollectionInfoWidget widget = create_unit_test_object<CollectionInfoWidget>(null, new Dictionary<string, object>
            {
                { "m_spawn_point_transform", spawn_point },
                { "m_scale_multiplier", 2f },
            });
            GameObject prize = new GameObject("Bear");
            prize.AddComponent<Rigidbody>();

            widget.set_selected_prize_object(prize);
            // The second call with the same prize must not add another copy.
            widget.set_selected_prize_object(prize);
            Engine.Step();

            Rigidbody[] copies = Object.FindObjectsOfType<Rigidbody>();
            // The prize and its copy are the only bodies, so a duplicated copy would make this 3.
            Assert.Equal(2, copies.Length);
            Rigidbody copy = System.Array.Find(copies, body => body.gameObject != prize);
            Assert.True(copy.isKinematic);
            Assert.False(prize.GetComponent<Rigidbody>().isKinematic);
            Assert.Equal(new Vector3(1f, 2f, 0f), copy.transform.localPosition);
            // The prize has unit scale, so a multiplier of 2 gives a copy scale of (2, 2, 2).
            Assert.Equal(new Vector3(2f, 2f, 2f), copy.transform.localScale);
        }
    }
}
