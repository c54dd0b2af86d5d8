/*
 * Fills the post-game stats page: a score table built from the history of the game type just
 * played, the difficulty reached against that type's maximum, a global rank panel and a global
 * average graph. All of it is read from FirebaseController only when the page reaches full alpha,
 * so it reflects the latest played game at that moment. A premium change event refreshes the rank
 * and graph panels but leaves the score table alone. Input is enabled only while the page is fully
 * visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIGameStatsPageController : MonoBehaviour, ICanvasHolder
{
	[SerializeField] private CanvasGroup m_CanvasGroup;
	[SerializeField] private UIRankInfoItem m_RankInfo;
	[SerializeField] private UIGraphItem m_GraphItem;
	[SerializeField] private List<UIGameStatasScoreItem> m_ScoreItems;
	[SerializeField] private Text m_DifficultyText;
	[SerializeField] private Text m_MaxDifficultyText;

	private void OnEnable()
	{
		FirebaseController.OnPremiumActived += FirebaseController_OnPremiumActived;
	}
	private void OnDisable()
	{
		FirebaseController.OnPremiumActived -= FirebaseController_OnPremiumActived;
	}

	public void ChangeAlpha(float f)
	{
		m_CanvasGroup.alpha = f;

		// Any alpha under 1, including mid-fade values such as 0.5, counts as hidden and blocks
		// input; data is reloaded only on the full-alpha call.
		if (f >= 1f)
		{
			SetGameSkors();
			SetRankInfo();
			SetGraphInfo();

			m_CanvasGroup.blocksRaycasts = true;
			m_CanvasGroup.interactable = true;
		}
		else
		{
			m_CanvasGroup.blocksRaycasts = false;
			m_CanvasGroup.interactable = false;
		}
	}

	public void SetGameSkors()
	{
		List<FirebaseGameInfo> gameInfoList = FirebaseController.Instance.GetGameHistoriesOfGivenType(FirebaseController.Instance.LatestPlayedGameInfo.Game_Type).GetOrderedGameInfoList();

		// Becomes true once the latest game's row has been placed in the table; slot 4 reads it to
		// decide whether the latest game must be pinned there.
		bool isCurrentRecordAdded = false;

		for (int i = 0; i < m_ScoreItems.Count; i++)
		{
			// Each slot runs in its own try, so a failing SetItem does not stop the remaining
			// slots; the exception is discarded.
			try
			{
				bool isCurrentRecord = false;

				if (gameInfoList.Count > i)
				{
					// A history row counts as the latest game when its start time matches the
					// latest game's start time.
					if (gameInfoList[i].Game_Starting_Time.Equals(FirebaseController.Instance.LatestPlayedGameInfo.Game_Starting_Time))
					{
						isCurrentRecordAdded = true;
						isCurrentRecord = true;
					}

					if (i == 0)
					{
						if (isCurrentRecordAdded)
						{
							m_ScoreItems[i].SetItem(UIGameStatasScoreItem.ItemTypes.CurrentAndBest, i, gameInfoList[i].EndScore);
						}
						else
						{
							m_ScoreItems[i].SetItem(UIGameStatasScoreItem.ItemTypes.BestScore, i, gameInfoList[i].EndScore);
						}
					}
					else if (i == 4)
					{
						// Slot 4 is the last slot that can hold the latest game: if it has not
						// appeared in slots 0 to 3, it replaces the fifth history row. Example:
						// with eight games and the latest at index 6, slot 4 shows the latest
						// score, with GetRankAmount's result in place of index 4.
						if (!isCurrentRecordAdded || isCurrentRecord)
						{
							if (isCurrentRecord)
							{
								m_ScoreItems[i].SetItem(UIGameStatasScoreItem.ItemTypes.Current, i, gameInfoList[i].EndScore);
							}
							else
							{
								m_ScoreItems[i].SetItem(UIGameStatasScoreItem.ItemTypes.Current, GetRankAmount(gameInfoList, FirebaseController.Instance.LatestPlayedGameInfo.EndScore), FirebaseController.Instance.LatestPlayedGameInfo.EndScore);
								isCurrentRecordAdded = true;
							}
						}
						else
						{
							m_ScoreItems[i].SetItem(UIGameStatasScoreItem.ItemTypes.Standart, i, gameInfoList[i].EndScore);
						}
					}
					else
					{
						if (isCurrentRecord)
						{
							m_ScoreItems[i].SetItem(UIGameStatasScoreItem.ItemTypes.Current, i, gameInfoList[i].EndScore);
						}
						else
						{
							m_ScoreItems[i].SetItem(UIGameStatasScoreItem.ItemTypes.Standart, i, gameInfoList[i].EndScore);
						}
					}
				}
				else
				{
					// Slots past the end of the history get an Empty item, with the slot index
					// passed for both values.
					m_ScoreItems[i].SetItem(UIGameStatasScoreItem.ItemTypes.Empty, i, i);
				}
			}
			catch (Exception)
			{

			}
		}

		m_DifficultyText.text = FirebaseController.Instance.LatestPlayedGameInfo.Game_Dificulty.ToString();
		m_MaxDifficultyText.text = FirebaseController.Instance.GetGameLevelMaxDifficultyOfGivenGame(FirebaseController.Instance.LatestPlayedGameInfo.Game_Type).ToString();
	}

	/// <summary>
	/// Returns the index of the first history row whose score equals the given score, raised to at
	/// least 5. Example: a score first found at index 6 gives 6, while one found at index 2, or not
	/// found at all (0), gives 5.
	/// </summary>
	private int GetRankAmount(List<FirebaseGameInfo> gameList, int score)
	{
		int rankAmount = 0;
		for (int i = 0; i < gameList.Count(); i++)
		{
			if (gameList[i].EndScore == score)
			{
				rankAmount = i;
				break;
			}
		}

		if (rankAmount < 5)
		{
			rankAmount = 5;
		}

		return rankAmount;
	}

	private void SetRankInfo()
	{
		// The third argument is the negated StandartTestResultIsBlur remote value, the same flag
		// the graph receives.
		m_RankInfo.SetValues(FirebaseController.Instance.LatestPlayedGameGlobalRank, FirebaseController.Instance.LatestPlayedGameBetterThanOverAHundred, !FirebaseRemoteConfigController.Instance.GetRemoteValue(FirebaseRemoteConfigController.ConfigEnums.StandartTestResultIsBlur));
	}

	private void SetGraphInfo()
	{
		m_GraphItem.SetValues((float)FirebaseController.Instance.LatestGameGlobalAverage, !FirebaseRemoteConfigController.Instance.GetRemoteValue(FirebaseRemoteConfigController.ConfigEnums.StandartTestResultIsBlur));
	}

	private void FirebaseController_OnPremiumActived(bool obj)
	{
		SetRankInfo();
		SetGraphInfo();
	}
}
