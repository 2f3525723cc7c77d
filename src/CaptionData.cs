/// <summary>
/// The lines characters say at moments of the game: the caption id is
/// "&lt;TYPE&gt;_&lt;JOB&gt;_&lt;SEX&gt;" (e.g. PVP_KNIGHT_MAN), the text's language key and the voice's sound id.
/// </summary>
public sealed class CaptionData : ScriptSingleton<CaptionData>
{
	public enum CaptionTypes
	{
		PVP,
	}

	public CaptionMessage GetCaptionMessage(CaptionTypes type, AvatarData.SexType sex, AvatarData.JobType job)
	{
		string id = string.Format("{0}_{1}_{2}", type, job, sex).ToUpper();
		return new CaptionMessage { text = Localization.instance.Get(id), sound = id };
	}
}
