using UnityEngine;
using UnitTest;

/// <summary>
/// Unit Test for CollectionDisplayInfo class
/// </summary>
public class CollectionDisplayInfoUnitTests : TestCase
{
	#region Public Interface

	/// <summary>
	/// Setup data to be checked by future tests
	/// </summary>
	public override void class_setup()
	{
		// This one object is created for the whole class and shared by every test. class_shutdown
		// destroys it.
		s_collection_display_info = UnityUnitTestHelper.create_unit_test_object<CollectionDisplayInfo>(null, null);
	}

	/// <summary>
	/// Shutdown the class
	/// </summary>
	public override void class_shutdown()
	{
		// This destroys the whole GameObject, not just the component, so the test object does not
		// outlive the class.
		Object.Destroy(s_collection_display_info.gameObject);
	}

	/// <summary>
	/// Test that we get back each property that we set
	/// </summary>
	[UnitTestMethod]
	public void test_properties()
	{
		s_collection_display_info.collection_name = "collection_name";
		Assert.isEqual("collection_name", s_collection_display_info.collection_name);

		s_collection_display_info.legacy_prize_name = "legacy_prize_name";
		Assert.isEqual("legacy_prize_name", s_collection_display_info.legacy_prize_name);            

		s_collection_display_info.base_bonus_text = "base_bonus_text";
		Assert.isEqual("base_bonus_text", s_collection_display_info.base_bonus_text);

		s_collection_display_info.higher_tier_bonus_text = "higher_tier_bonus_text";
		Assert.isEqual("higher_tier_bonus_text", s_collection_display_info.higher_tier_bonus_text);

		GameObject[] test_display_prefabs = new GameObject[1];
		test_display_prefabs[0] = new GameObject();
		s_collection_display_info.display_prefabs = test_display_prefabs;
		// Both arrays are cast to object so they are compared as single values.
		Assert.isEqual(test_display_prefabs, s_collection_display_info.display_prefabs);
		// The prefab is destroyed once the check passes, but the property still holds the array
		// containing it.
		Object.Destroy(test_display_prefabs[0]);
	}

	#endregion

	#region Private Properties
	/// <summary>
	/// The field is static so it lasts from class_setup through every test to class_shutdown.
	/// </summary>
	private static CollectionDisplayInfo s_collection_display_info = null;

	#endregion
}
