using System.Collections.Generic;

/// <summary>
/// A tutorial entry (BS_TUTORIAL_DATA) with its steps: the TutorialStep rows naming it, in table
/// order.
/// </summary>
public sealed class TutorialData
{
	private BS_TUTORIAL_DATA table;
	private List<TutorialStep> steps = new List<TutorialStep>();

	public TutorialData(BS_TUTORIAL_DATA table)
	{
		this.table = table;

		DocumentTable document = MonoSingleton<Document>.Instant.Table;
		for (int i = 0; i < document.GetDataCount<BS_TUTORIAL_STEP>(); i++)
		{
			BS_TUTORIAL_STEP step = document.GetData<BS_TUTORIAL_STEP>(i);
			if (step.dataIndex == table.index)
				steps.Add(new TutorialStep(step));
		}
	}

	public string SceneName { get { return table.sceneName; } }
	public int SpotIndex { get { return table.spotIndex; } }

	public TutorialStep GetStep(int i)
	{
		return (i >= 0 && i < steps.Count) ? steps[i] : null;
	}

	public int GetStepCount()
	{
		return steps.Count;
	}
}
