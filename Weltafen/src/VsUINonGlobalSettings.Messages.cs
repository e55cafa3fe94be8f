namespace Weltafen
{
	public partial class VsUINonGlobalSettings
	{
		// Per-screen overrides for the generic message, prize details and prize-no-longer-available
		// screens; those screens read nothing from the settings, so they carry no values.

		[System.Serializable]
		public struct GenericMessageVariables
		{
		};

		[System.Serializable]
		public struct PrizeDetailsVariables
		{
		};

		[System.Serializable]
		public struct PrizeNoLongerAvailableVariables
		{
		};
	}
}
