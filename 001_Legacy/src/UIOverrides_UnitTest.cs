/*
 * Tests UIOverrideManager's colour and anchor overrides, which are looked up by screen name,
 * override kind and override name. It also tests UIOverrideSettings, which applies a set of such
 * overrides in one call. In each test, setup loads the manager asset from Resources and calls
 * init, and shutdown shuts it down and unloads it, so override state does not carry over between
 * tests. The tests fetch each named value once and read it again after every change, so they rely
 * on the manager updating the same object it returned.
 */
using UnityEngine;
using UnitTest;

public class UIOverrides_UnitTest : TestCase
{
    // Constants
    private const string MANAGER_ASSET_FILE_PATH = "UnitTestObjects/ManagerInstances/UIOverrideManager";

    /// <summary>
    /// The combination screen carries both a colour and an anchor override, so
    /// test_override_settings can check that the two kinds stay apart on one screen.
    /// </summary>
    private const string ANCHOR_SCREEN_NAME = "AnchorScreen";
    private const string COLOR_SCREEN_NAME = "ColorScreen";
    private const string BOTH_TYPES_SCREEN_NAME = "CombinationScreen";

    private const string ANCHOR_OVERRIDE_TYPE_ONE = "TestAnchor1";
    private const string ANCHOR_OVERRIDE_TYPE_TWO = "TestAnchor2";

    private const string COLOR_OVERRIDE_TYPE_ONE = "TestColor1";
    private const string COLOR_OVERRIDE_TYPE_TWO = "TestColor2";

    private UIOverrideManager m_manager_instance;

    #region TestCase Functions
    public UIOverrides_UnitTest() {}

    public override void setup()
    {
        m_manager_instance = Resources.Load(MANAGER_ASSET_FILE_PATH) as UIOverrideManager;
        m_manager_instance.init();
    }

    public override void shutdown()
    {
        m_manager_instance.shutdown();
        // Unloading releases this instance, so the next setup loads the asset again instead of
        // reusing it.
        Resources.UnloadAsset(m_manager_instance);
        m_manager_instance = null;
    }
    #endregion

    #region Unit Tests
    [UnitTestMethod]
    public void test_color_overrides()
    {
        NamedValue<ComparableColor> color_override = m_manager_instance.get_named_value(COLOR_SCREEN_NAME,
            UIOverrideManager.UIOverrideType.Color, COLOR_OVERRIDE_TYPE_ONE) as NamedValue<ComparableColor>;

        Assert.isNotNull(color_override);
        // An unset colour may read as either null or the default ComparableColor, so both are
        // accepted.
        Assert.isTrue(color_override.Value == null || color_override.Value == default(ComparableColor));

        m_manager_instance.set_color(COLOR_SCREEN_NAME, COLOR_OVERRIDE_TYPE_ONE, Color.red);
        // color_override is not fetched again, because set_color is expected to change the value
        // held by the object returned above.
        Assert.isTrue(color_override.Value.Color == Color.red);

        m_manager_instance.clear_color(COLOR_SCREEN_NAME, COLOR_OVERRIDE_TYPE_ONE);
        Assert.isTrue(color_override.Value == null); // Should be set to Default
    }

    [UnitTestMethod]
    public void test_anchor_overrides()
    {
        NamedValueObject anchor_override = m_manager_instance.get_named_value(ANCHOR_SCREEN_NAME,
            UIOverrideManager.UIOverrideType.Anchor, ANCHOR_OVERRIDE_TYPE_ONE) as NamedValueObject;

        Assert.isNotNull(anchor_override);
        Assert.isNull(anchor_override.Value);

        GameObject parent_anchor = new GameObject();
        // Any GameObject can serve as the anchor; the check below compares by reference.
        m_manager_instance.set_object(ANCHOR_SCREEN_NAME, ANCHOR_OVERRIDE_TYPE_ONE, parent_anchor);
        Assert.isTrue(anchor_override.Value == parent_anchor);

        m_manager_instance.clear_object(ANCHOR_SCREEN_NAME, ANCHOR_OVERRIDE_TYPE_ONE);
        Assert.isNull(anchor_override.Value); // Should be set to null
    }

    [UnitTestMethod]
    public void test_override_settings()
    {
        // The settings only record overrides here; the asserts further down show that nothing in
        // the manager changes until set_active is called.
        UIOverrideSettings override_settings = new UIOverrideSettings();
        // Both screens use the same override name with different colours (red and yellow), so the
        // later asserts show that values are kept per screen.
        override_settings.add_color_override_type(COLOR_SCREEN_NAME, COLOR_OVERRIDE_TYPE_ONE, Color.red);
        override_settings.add_color_override_type(BOTH_TYPES_SCREEN_NAME, COLOR_OVERRIDE_TYPE_ONE, Color.yellow);

        GameObject anchor_one = new GameObject("anchor1");
        GameObject anchor_two = new GameObject("anchor2");
        override_settings.add_anchor_type(ANCHOR_SCREEN_NAME, ANCHOR_OVERRIDE_TYPE_ONE, anchor_one);
        override_settings.add_anchor_type(BOTH_TYPES_SCREEN_NAME, ANCHOR_OVERRIDE_TYPE_ONE, anchor_two);

        NamedValue<ComparableColor> color_override_one = m_manager_instance.get_named_value(COLOR_SCREEN_NAME,
            UIOverrideManager.UIOverrideType.Color, COLOR_OVERRIDE_TYPE_ONE) as NamedValue<ComparableColor>;
        NamedValue<ComparableColor> color_override_two = m_manager_instance.get_named_value(BOTH_TYPES_SCREEN_NAME,
            UIOverrideManager.UIOverrideType.Color, COLOR_OVERRIDE_TYPE_ONE) as NamedValue<ComparableColor>;
        // TestColor2 and TestAnchor2 are never added to the settings, so these lookups act as
        // controls that must stay at their defaults.
        NamedValue<ComparableColor> color_override_three = m_manager_instance.get_named_value(BOTH_TYPES_SCREEN_NAME,
            UIOverrideManager.UIOverrideType.Color, COLOR_OVERRIDE_TYPE_TWO) as NamedValue<ComparableColor>;

        NamedValueObject anchor_override_one = m_manager_instance.get_named_value(ANCHOR_SCREEN_NAME,
            UIOverrideManager.UIOverrideType.Anchor, ANCHOR_OVERRIDE_TYPE_ONE) as NamedValueObject;
        NamedValueObject anchor_override_two = m_manager_instance.get_named_value(BOTH_TYPES_SCREEN_NAME,
            UIOverrideManager.UIOverrideType.Anchor, ANCHOR_OVERRIDE_TYPE_ONE) as NamedValueObject;
        NamedValueObject anchor_override_three = m_manager_instance.get_named_value(BOTH_TYPES_SCREEN_NAME,
            UIOverrideManager.UIOverrideType.Anchor, ANCHOR_OVERRIDE_TYPE_TWO) as NamedValueObject;

        Assert.isNotNull(color_override_one);
        Assert.isNotNull(color_override_two);
        Assert.isNotNull(color_override_three);
        Assert.isNotNull(anchor_override_one);
        Assert.isNotNull(anchor_override_two);
        Assert.isNotNull(anchor_override_three);

        Assert.isTrue(color_override_one.Value == null || color_override_one.Value == default(ComparableColor));
        Assert.isTrue(color_override_two.Value == null || color_override_two.Value == default(ComparableColor));
        Assert.isTrue(color_override_three.Value == null || color_override_three.Value == default(ComparableColor));
        Assert.isNull(anchor_override_one.Value);
        Assert.isNull(anchor_override_two.Value);
        Assert.isNull(anchor_override_three.Value);

        // Only the overrides added to the settings should change
        override_settings.set_active(true, m_manager_instance);
        // Worked case: ColorScreen with TestColor1 reads red, CombinationScreen with TestColor1
        // reads yellow, and CombinationScreen with TestColor2 keeps its default.
        Assert.isTrue(color_override_one.Value.Color == Color.red);
        Assert.isTrue(color_override_two.Value.Color == Color.yellow);
        Assert.isTrue(color_override_three.Value == null || color_override_three.Value == default(ComparableColor));
        Assert.isTrue(anchor_override_one.Value == anchor_one);
        Assert.isTrue(anchor_override_two.Value == anchor_two);
        Assert.isNull(anchor_override_three.Value);

        // Reset them, should all be null/default
        override_settings.set_active(false, m_manager_instance);
        Assert.isTrue(color_override_one.Value == null || color_override_one.Value == default(ComparableColor));
        Assert.isTrue(color_override_two.Value == null || color_override_two.Value == default(ComparableColor));
        Assert.isTrue(color_override_three.Value == null || color_override_three.Value == default(ComparableColor));
        Assert.isNull(anchor_override_one.Value);
        Assert.isNull(anchor_override_two.Value);
        Assert.isNull(anchor_override_three.Value);
    }
    #endregion
};
