/*
 * Builds a tutorial prompt, shows it through TutorialManager, dismisses it with the back key, and
 * saves. It then restarts and checks that the same prompt is not queued again. Prompt builds a
 * fresh, equal prompt on each call, so the check after Restart relies on the saved state, not on
 * the first object.
 */
using CoreTech;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests : EngineTest
    {
        private static TutorialPrompt Prompt()
        {
            return new TutorialPrompt
            {
                ResourceId = new ResourceID("Prompts/TapToDrop"),
                SaveKey = "Tutorial.TapToDrop",
                AllowHardwareButtonsWhenShown = true,
                Pause = false,
                ClearAndDisablePopups = false,
            };
        }

        [Fact]
        public void The_back_button_dismisses_a_shown_prompt_and_it_is_not_queued_again_after_a_restart()
        {
            // The prompt's resource path has to be registered before show_tutorial loads it.
            Resources.Register("Prompts/TapToDrop", new GameObject("TapToDrop"));
            TutorialManager.Instance.init();
            TutorialPrompt prompt = Prompt();
            TutorialManager.Instance.add_tutorial(prompt);
            TutorialManager.Instance.show_tutorial(prompt);
            Engine.RunSeconds(1f);
            Assert.True(TutorialManager.Instance.IsTutorialShowing);

            // Press and release each get their own step, so the key-down and the release land on
            // separate frames.
            Input.PressKey(KeyCode.Escape);
            Engine.Step();
            Input.ReleaseKey(KeyCode.Escape);
            Engine.Step();
            Assert.False(TutorialManager.Instance.IsTutorialShowing);
            SaveSystem.save_game_state("CoinDozerCasinoSave", true);

            Restart();
            TutorialManager.Instance.init();
            TutorialManager.Instance.add_tutorial(Prompt());
            Assert.Equal(0, TutorialManager.Instance.NumPendingTutorials);
        }
    }
}
