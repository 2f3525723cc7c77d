using UnityEngine;

/// <summary>
/// Shows a label's text a character at a time on the clock; OnFinished fires once the whole text
/// is shown, also when AllShow cuts it short.
/// </summary>
public class UILabelSplitShow : MonoBehaviour
{
	public delegate void Finished();

	public event Finished OnFinished;

	public float charInterval = 0.05f;

	private UILabel label;
	private string shownText = string.Empty;
	private string fullText = string.Empty;
	private float time = 0;
	private bool playing = false;

	void Awake()
	{
		label = GetComponent<UILabel>();
	}

	public void SetText(string text)
	{
		shownText = string.Empty;
		Play(text);
	}

	/// <summary>
	/// Keeps what is shown and adds the text after lineFeed line breaks.
	/// </summary>
	public void SetTextAppend(string text, int lineFeed)
	{
		shownText = fullText + new string('\n', lineFeed);
		Play(shownText + text);
	}

	public void AllShow()
	{
		if (playing)
		{
			shownText = fullText;
			Finish();
		}
	}

	private void Play(string text)
	{
		fullText = text;
		time = 0;
		playing = true;
		label.text = shownText;
	}

	private void Finish()
	{
		playing = false;
		label.text = fullText;
		if (OnFinished != null)
		{
			OnFinished();
		}
	}

	void Update()
	{
		if (playing)
		{
			time += Time.deltaTime;
			while (playing && time >= charInterval)
			{
				time -= charInterval;
				if (shownText.Length < fullText.Length)
				{
					shownText = fullText.Substring(0, shownText.Length + 1);
					label.text = shownText;
				}
				if (shownText.Length >= fullText.Length)
				{
					Finish();
				}
			}
		}
	}
}
