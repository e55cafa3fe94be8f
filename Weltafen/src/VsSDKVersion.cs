/*
 * Parses a "major.minor.patch" string into three integers, compares two versions part by part, and
 * turns a version back into dotted text.
 */
namespace Weltafen
{
	public struct VsSDKVersion
	{
		public int Major { get; private set; }
		public int Minor { get; private set; }
		public int Patch { get; private set; }

		/// <summary>
		/// The this() call zeroes the struct so the auto-property setters may be used inside the
		/// constructor.
		/// </summary>
		public VsSDKVersion(string _str_sdkVersion) : this()
		{
			string[] arr_versionComponents = _str_sdkVersion.Split('.');
			
			if (arr_versionComponents.Length != 3)
				throw new System.Exception("Couldn't parse version!");
			
			int n_component = 0;
			bool b_success = false;
			
			b_success = int.TryParse(arr_versionComponents[0], out n_component);
			if (b_success)
				this.Major = n_component;
			else
				throw new System.Exception("Couldn't parse Major version!");
			
			b_success = int.TryParse(arr_versionComponents[1], out n_component);
			if (b_success)
				this.Minor = n_component;
			else
				throw new System.Exception("Couldn't parse Minor version!");
			
			b_success = int.TryParse(arr_versionComponents[2], out n_component);
			if (b_success)
				this.Patch = n_component;
			else
				throw new System.Exception("Couldn't parse Patch version!");
		}

		/// <summary>
		/// Major decides first, then Minor, then Patch; 2.0.0 against 1.9.9 is true, and equal
		/// versions give true.
		/// </summary>
		public bool IsGreaterThanOrEqualTo(VsSDKVersion _other)
		{
			if (this.Major != _other.Major)
				return this.Major > _other.Major;
			if (this.Minor != _other.Minor)
				return this.Minor > _other.Minor;

			return this.Patch >= _other.Patch;
		}

		public static implicit operator string(VsSDKVersion _version)
		{
			// Leading zeros are lost, so "01.02.03" comes back as "1.2.3".
			return _version.Major + "." + _version.Minor + "." + _version.Patch;
		}
	}

}
