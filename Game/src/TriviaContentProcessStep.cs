/// <summary>
/// Eleven content process steps, with None at 0 and OngoingReview last at 10.
/// </summary>
public enum TriviaContentProcessStep
{
	None,
	Archived,
	BrainstormReview,
	Emojineering,
	SecondEmojineering,
	Review,
	Revise,
	ContentTesting,
	MetaDataAuthoring,
	MetaDataReview,
	OngoingReview
}
