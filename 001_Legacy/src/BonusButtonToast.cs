/*
 * Stores the wait duration and plays the show tweens; once they finish it starts the inherited
 * waiting coroutine, and hide dismisses.
 */
using UnityEngine;

public class BonusButtonToast : ToastBase
{
    public void show(float wait_duration = -1.0f)
    {
        m_remaining_wait = wait_duration;
        play_tweens();
    }

    public void hide()
    {
        dismiss();
    }

    protected override void on_show_tweens_finished()
    {
        StartCoroutine(waiting_coroutine());
    }
}
