using System;
using UnityEngine;

/// <summary>
/// Reward setup for one score tier: which lists to draw from and how the reward is shown.
/// </summary>
[Serializable]
public class StickerRewardTier
{
	//The threshold, measured in Dad-Jokes, that determines when this tier kicks in. Some special tiers are configured
	//with a default value of -1 that does not get used, for those.
	[SerializeField]
	protected int _scoreThreshold;

	//A sentence that describes when a Sticker Reward should be offered, like "Every three rounds." This is concatenated
	//into the broader text on the view.
	[SerializeField]
	protected string _rewardCallToAction;

	[SerializeField]
	protected StickerRewardCluster _rewardClusterPrefab = null;
	
	//This value tells the view which StickerRewardData options to present to the user.
	[SerializeField]
	protected int _rewardListID = -1;

	//Many Sticker Rewards include a secondary RewardTier that plays in backdrop.
	[SerializeField]
	protected int _secondaryRewardListID = -1;

	public StickerRewardTier(int myScoreThreshold, string myRewardCallToAction = "")
	{
		_scoreThreshold = myScoreThreshold;
		_rewardCallToAction = myRewardCallToAction;
	}

	public int scoreThreshold
	{
		get { return _scoreThreshold; }
		set { _scoreThreshold = value; }
	}

	public int rewardListID
	{
		get { return _rewardListID; }
		set { _rewardListID = value; }
	}

	public int secondaryRewardListID
	{
		get { return _secondaryRewardListID; }
		set { _secondaryRewardListID = value; }
	}

	public string rewardCallToAction
	{
		get { return _rewardCallToAction; }
		set { _rewardCallToAction = value; }
	}

	public StickerRewardCluster rewardClusterPrefab
	{
		get { return _rewardClusterPrefab; }
		set { _rewardClusterPrefab = value; }
	}
}
