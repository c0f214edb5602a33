using System.Collections.Generic;

/// <summary>
/// The phases of a dialog's life that DialogManager and DialogBase send to every component of the
/// dialog: created with its parameters, shown, covered by another dialog and uncovered, hidden,
/// destroyed. Each "-ing" phase ends with the matching "-en/-ed" phase once its transition is done.
/// </summary>
public interface IDialogCallbacks
{
	void on_parameters(Dictionary<DialogParamType, object> param_list);
	void on_create();
	void on_destroy();
	void on_enable();
	void on_disable();
	void on_showing();
	void on_shown();
	void on_covering();
	void on_covered();
	void on_uncovering();
	void on_uncovered();
	void on_hiding();
	void on_hidden();
}
