/*
 * Ways to view a prize: PopUp, Banner or DetailsPage, numbered 0 to 2.
 */
namespace Weltafen {
public enum VsMeansOfViewingPrize {
	PopUp,
	Banner,
	DetailsPage
}
}
