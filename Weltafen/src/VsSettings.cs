/*
 * Holds event names and an external player id, making a fresh GUID string when none or an empty
 * one is given.
 */
using System;

namespace Weltafen
{
	public class VsSettings
	{
		public string[] EventNames;
		public string ExternalPlayerId;

		public VsSettings(string[] _eventNames, string _externalPlayerId = null)
		{
			EventNames = _eventNames;

			if(string.IsNullOrEmpty(_externalPlayerId))
				ExternalPlayerId = Guid.NewGuid().ToString();
			else
				ExternalPlayerId = _externalPlayerId;
		}

	}
}
