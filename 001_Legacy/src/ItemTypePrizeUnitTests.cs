/*
 * Checks that an ItemTypePrize built by the test helper with m_sell_value set to 6 reports that
 * value through SellValue and has AdjustDrag on. The object is created once per class and
 * destroyed at class shutdown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnitTest;

public class ItemTypePrizeUnitTests : TestCase
{
    private static ItemTypePrize s_item_type_prize = null;

    public ItemTypePrizeUnitTests() : base() {}

    public override void class_setup()
    {
        Dictionary<string, object> item_type_dict = new Dictionary<string, object>();
        item_type_dict.Add("m_sell_value", 6);
        s_item_type_prize = UnityUnitTestHelper.create_unit_test_object<ItemTypePrize>(null, item_type_dict);
    }

    public override void class_shutdown()
    {
        GameObject.Destroy(s_item_type_prize.gameObject);
    }

    public override void setup() {}

    public override void shutdown() {}

    [UnitTestMethod]
    public void initialize()
    {
        Assert.isTrue(s_item_type_prize.AdjustDrag);
        Assert.isEqual(6, s_item_type_prize.SellValue);
    }
}
