using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Tests
{
    /// <summary>
    /// Runs a test's body on a game of its own: the game's assemblies are loaded afresh for it, so
    /// their static state is new, as in a new process (the game starts once a process, as on a
    /// device). The body is a static method of the test class; StartGame starts the game in it as
    /// the Player does, on a fresh data folder.
    /// </summary>
    public static class FreshGame
    {
        private static readonly string[] GAME_ASSEMBLIES = { "Game", "UnityEngine", "Plugins", "Player", "Game.Tests" };

        /// <summary>
        /// The body runs with the arguments given (strings or numbers: the game's own types differ
        /// in the body's copy).
        /// </summary>
        public static void Run(Type test_class, string body, params object[] arguments)
        {
            AssemblyLoadContext context = new GameLoadContext();
            Assembly tests = context.LoadFromAssemblyPath(typeof(FreshGame).Assembly.Location);
            try
            {
                tests.GetType(test_class.FullName).GetMethod(body, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>A data folder of its own, for a new game or for the starts of one game in turn.</summary>
        public static string NewDataPath()
        {
            return Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// In the body: the Loading scene loads and the game runs its first seconds. The Main scene
        /// holds what the Player's holds, and what the test adds to it; the A/B variables take the
        /// overrides given (the game's own override file). A start on the data folder of an earlier
        /// one continues its saved game.
        /// </summary>
        public static void StartGame(Action main_scene_content = null, float seconds = 3f, string ab_variable_overrides = null, string data_path = null)
        {
            Engine.Reset(data_path ?? NewDataPath());
            if (ab_variable_overrides != null)
            {
                File.WriteAllText(Path.Combine(Application.persistentDataPath, ABVariableFileOverrides.OVERRIDES_FILE_NAME), ab_variable_overrides);
            }
            Program.register_scenes();
            if (main_scene_content != null)
            {
                SceneManager.RegisterScene("Main", () => { Program.build_main_scene(); main_scene_content(); });
            }
            SceneManager.LoadScene("Loading");
            Engine.RunSeconds(seconds);
        }

        /// <summary>
        /// The player taps the prompt on screen (the new player's first one stops the game while it
        /// shows), which calls its tutorial manager's button callback.
        /// </summary>
        public static void TapPrompt()
        {
            ((ICallbackRegistry)TutorialManager.Instance).call("ButtonClicked", 0, null);
            Engine.Step();
        }

        /// <summary>A serialized field the scene sets, on an object already built.</summary>
        public static void set_field(object target, string name, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
            }
            throw new ArgumentException(target.GetType().Name + " has no field " + name);
        }

        private class GameLoadContext : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                return Array.IndexOf(GAME_ASSEMBLIES, name.Name) < 0 ? null : LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
            }
        }
    }
}
