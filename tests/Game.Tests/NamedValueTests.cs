/*
 * Tests the root named value registry: typed values stored under string names, their change
 * events, the defaults for names never set, and generic values. Every test reads through
 * NamedValueRegistry.Root. The first test shows that the same root stays across a scene load while
 * a scene object stored in it is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class NamedValueTests : EngineTest
    {
        [Fact]
        public void Values_set_under_a_name_are_read_back_and_the_root_survives_scene_loads()
        {
            // The Main scene builds one object, so loading it replaces the scene in which the
            // widget was made.
            SceneManager.RegisterScene("Main", () => new GameObject("scene object"));
            NamedValueRegistry root = NamedValueRegistry.Root;
            Assert.Equal("RootNamedValueRegistry", root.gameObject.name);

            GameObject widget = new GameObject("widget");
            Texture2D texture = new Texture2D(4, 4);
            root.set_int("coins", 250);
            root.set_bool("ftue", true);
            root.set_float("speed", 1.5f);
            root.set_string("label", "Hello");
            root.set_object("widget", widget);
            root.set_texture("icon", texture);

            SceneManager.LoadScene("Main");

            Assert.Same(root, NamedValueRegistry.Root);
            Assert.Equal(250, root.get_int("coins"));
            Assert.True(root.get_bool("ftue"));
            Assert.Equal(1.5f, root.get_float("speed"));
            Assert.Equal("Hello", root.get_string("label"));
            // The texture is read back through its named value and compared by reference, so the
            // stored asset is unchanged by the scene load.
            Assert.Same(texture, ((NamedValueTexture)root.get_named_value("icon")).Value);
            // Compared with == rather than Assert.Null, because Unity's overloaded == reports a
            // destroyed object as null.
            Assert.True(root.get_object("widget") == null, "the scene's widget was destroyed with the scene");
        }

        [Fact]
        public void A_change_raises_the_event_once_and_the_same_value_raises_none()
        {
            // set_int returns the value object, so the handler is attached to the object that
            // later sets under this name update.
            NamedValueInt coins = NamedValueRegistry.Root.set_int("NamedValueTests.coins", 10);
            List<int> seen = new List<int>();
            coins.on_changed_event += value => seen.Add(((NamedValueInt)value).Value);

            NamedValueRegistry.Root.set_int("NamedValueTests.coins", 25);
            // Setting 25 a second time must add nothing to seen.
            NamedValueRegistry.Root.set_int("NamedValueTests.coins", 25);

            Assert.Equal(new[] { 25 }, seen);
            // Setting an existing name updates that object in place rather than registering a new
            // one.
            Assert.Same(coins, NamedValueRegistry.Root.get_named_value("NamedValueTests.coins"));
        }

        [Fact]
        public void Missing_names_give_the_defaults_the_registry_defines()
        {
            NamedValueRegistry root = NamedValueRegistry.Root;
            Assert.Equal(0, root.get_int("missing"));
            Assert.False(root.get_bool("missing"));
            Assert.Equal(0f, root.get_float("missing"));
            Assert.Equal(string.Empty, root.get_string("missing"));
            Assert.Null(root.get_object("missing"));
            Assert.Null(root.get_named_value("missing"));
            // The generic getter gives default(int), 0, for a name that is missing.
            Assert.Equal(0, root.get_named_value<int>("missing"));
        }

        [Fact]
        public void Generic_values_are_found_by_type_and_replaced_by_a_new_registration()
        {
            NamedValueRegistry root = NamedValueRegistry.Root;
            NamedValue<int> level = root.set_named_value<int>("level");
            level.Value = 7;
            root.set_int("plain", 3);

            Assert.Equal(7, root.get_named_value<int>("level"));
            // plain was set with set_int, so the generic int getter does not find it and gives 0.
            Assert.Equal(0, root.get_named_value<int>("plain"));

            // Registering level again replaces the old value with a new one at 0, so the 7 is no
            // longer returned.
            root.set_named_value<int>("level");
            Assert.Equal(0, root.get_named_value<int>("level"));
        }
    }
}
