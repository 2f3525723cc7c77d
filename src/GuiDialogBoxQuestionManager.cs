/// <summary>
/// Question dialog callbacks: a bool ok result, plus a separate cancel method.
/// </summary>
public interface GuiDialogBoxQuestionManager
{
	void PushedDialogBoxQuestion(bool ok);

	void PushedDialogBoxQuestionCancel();
}
