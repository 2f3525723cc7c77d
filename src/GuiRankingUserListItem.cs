/*
 * Shows one row of the ranking list and keeps the IDs of the entry it shows. SetRankData stores
 * the character, revenge, serial and rank values, which the revenge popup and OnShowUserInfo read
 * later. It then sets the job icon, flag, level and name label, crown, rank label and button
 * sprites. Every child lookup goes through GetChildComponet, which returns null for a missing
 * child, and each setter then does nothing.
 */
using UnityEngine;

public class GuiRankingUserListItem : MonoBehaviour
{
	public long CharID { get; private set; }
	public int RevengeID { get; private set; }
	public long UserSerial { get; private set; }
	public int Rank { get; private set; }

	private readonly string btnName = "ibtn_RankList";
	private readonly string jobIconName = "Jobicon ( Sprite )";
	private readonly string topIconName = "TopRankingIcon ( Sprite )";
	private readonly string labelName_info = "txt_Comment";
	private readonly string labelName_ranking = "txt_Name";

	private T GetChildComponet<T>(string searchObjectName) where T : Component
	{
		Transform tObject = transform.FindChild(searchObjectName);

		if (tObject != null)
		{
			return tObject.GetComponent<T>();
		}

		return null;
	}

	public void SetJobIcon(int classNumber)
	{
		UISprite tObjectTexture = GetChildComponet<UISprite>(jobIconName);

		if (tObjectTexture != null)
		{
			// Any job that is neither Knight nor Assassin gets the wizard icon here.
			if (AvatarData.GetJobType(classNumber) == AvatarData.JobType.Knight)
			{
				tObjectTexture.spriteName = "Jobicon_Warrior";
			}
			else if (AvatarData.GetJobType(classNumber) == AvatarData.JobType.Assassin)
			{
				tObjectTexture.spriteName = "Jobicon_Thief";
			}
			else
			{
				tObjectTexture.spriteName = "Jobicon_Wizard";
			}

			tObjectTexture.MakePixelPerfect();
		}
	}

	public void SetNationFalg(string countryCode)
	{
		UISprite tObjectTexture = GetChildComponet<UISprite>("NationImg");

		if (null != tObjectTexture)
		{
			string countryName = GlobalUtility.getCountryName(countryCode);

			// A country code with no known name shows the "Unknown" sprite.
			if (string.IsNullOrEmpty(countryName))
			{
				tObjectTexture.spriteName = "Unknown";
			}
			else
			{
				tObjectTexture.spriteName = countryName;
			}
		}
	}

	public void SetRankIngCrown(int rank)
	{
		UISprite tObjectTexture = GetChildComponet<UISprite>(topIconName);

		if (tObjectTexture != null)
		{
			// The crown is enabled again before the switch, so a reused row that once hid it can
			// show it again; only ranks 1 to 3 keep it visible.
			tObjectTexture.enabled = true;

			switch (rank)
			{
				case 1:
					tObjectTexture.spriteName = "rank_icon1";
					break;
				case 2:
					tObjectTexture.spriteName = "rank_icon2";
					break;
				case 3:
					tObjectTexture.spriteName = "rank_icon3";
					break;
				default:
					tObjectTexture.enabled = false;
					break;
			}

			if (tObjectTexture.enabled)
			{
				tObjectTexture.MakePixelPerfect();
			}
		}
	}

	public void SetLabelUserInfo(int level, string nickName)
	{
		UILabel tObjectLabel = GetChildComponet<UILabel>(labelName_info);

		if (tObjectLabel != null)
		{
			tObjectLabel.text = "Lv." + level + " " + nickName;
		}
	}

	public void SetLabelRanking(int rank)
	{
		UILabel tObjectLabel = GetChildComponet<UILabel>(labelName_ranking);

		if (tObjectLabel != null)
		{
			string head = Localization.instance.Get("10370") + " ";
			string foot = Localization.instance.Get("10377");

			// Rank 0 is shown as "-" between the localized prefix and suffix.
			if (rank == 0)
			{
				tObjectLabel.text = head + "-" + foot;
			}
			else
			{
				tObjectLabel.text = head + rank.ToString() + foot;
			}
		}
	}

	public void ChangeBtnImg(bool myRank)
	{
		UIImageButton tObjectLabel = GetChildComponet<UIImageButton>(btnName);

		if (tObjectLabel != null)
		{
			// The player's own row gets the MyRankList sprites; normal, hover and the current
			// sprite all use the idle image, and only the pressed state differs.
			if (myRank)
			{
				const string idleName = "Btn_MyRankList_idle";
				const string pressedName = "Btn_MyRankList_pressed";

				tObjectLabel.target.spriteName = idleName;
				tObjectLabel.normalSprite = idleName;
				tObjectLabel.hoverSprite = idleName;
				tObjectLabel.pressedSprite = pressedName;
			}
			else
			{
				const string idleName = "ibtn_RankListidle";
				const string pressedName = "ibtn_RankList_pressed";

				tObjectLabel.target.spriteName = idleName;
				tObjectLabel.normalSprite = idleName;
				tObjectLabel.hoverSprite = idleName;
				tObjectLabel.pressedSprite = pressedName;
			}
		}
	}

	public void SetRankData(RBRankData data)
	{
		CharID = data.charId;
		RevengeID = data.revengeid;
		UserSerial = data.userSerial;
		Rank = data.rank;

		SetJobIcon(data.classType);
		SetNationFalg(data.country);
		SetLabelUserInfo(data.level, data.nickname);
		SetRankIngCrown(data.rank);
		SetLabelRanking(data.rank);
		// The row counts as the player's own when its nickname equals the account's nickname.
		ChangeBtnImg(MonoSingleton<NetworkSession>.Instant.Data.Account.Nickname == data.nickname);
	}

	public void OnShowUserInfo(GameObject target)
	{
		// Locks the UI blind while the user info for this row's CharID is requested.
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
		MonoSingleton<NetworkSession>.Instant.On_rq_pvp_userinfo(CharID);
	}
}
