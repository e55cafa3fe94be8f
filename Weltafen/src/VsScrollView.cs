/*
 * Concrete scroll views that bind a UI item, data and paginator type to the generic controller.
 * Where needed, they override the visibility filter that LoadItems uses when no test is passed in.
 */
using UnityEngine;


namespace Weltafen
{
	public class VsScrollView_ChallengesInProgress :
		VsScrollViewController <VsUIChallengeProgressItem, VsChallenge, VsPaginatorChallenges>
	{
		protected override bool ItemVisibilityTest (VsChallenge _challenge)
		{
			// Keeps challenges whose remaining Days is -6 or more, so ones already past their end
			// by up to six whole days still show.
			bool b_hasMatchingTime = _challenge.TimeRemaining.Days > -7;
			bool b_hasMatchingState = _challenge.state == "lost" ||
			                          _challenge.state == "running";
			bool b_isEligible = _challenge.isEligible;

			bool b_visible = b_hasMatchingState && b_hasMatchingTime && b_isEligible;
			return b_visible;
		}
	};

	public class VsScrollView_MySweepstakes :
		VsScrollViewController <VsUIPrizeItem, VsPrize, VsPaginatorPrizes>
	{
		protected override bool ItemVisibilityTest (VsPrize _prize)
		{
			bool b_visible = _prize.IsSweepstakeTicket;
			return b_visible;
		}
	};

	/// <summary>
	/// No override, so the base filter accepts every challenge.
	/// </summary>
	public class VsScrollView_NewChallenges :
		VsScrollViewController <VsUIChallengeItem, VsChallenge, VsPaginatorChallenges>

	{};

	public class VsScrollView_PrizesWon :
		VsScrollViewController <VsUIPrizeItem, VsPrize, VsPaginatorPrizes>
	{
		protected override bool ItemVisibilityTest (VsPrize _prize)
		{
			bool b_visible = !_prize.IsSweepstakeTicket;
			return b_visible;
		}
	};
}
