/*
 * String utilities: a quote-aware split, a character remover, and UTF-8 byte-limited truncation
 * that keeps surrogate pairs whole.
 */
using System.Collections.Generic;

public static class StringHelper
{
	/// <summary>
	/// Splits on the separator except between ignoreBetween characters. Each ignoreBetween toggles
	/// ignoring and is dropped unless removeIgnoreChar is false. With ',' and '"', a,"b,c",d gives
	/// a, b,c and d; "a," gives "a" and ""; an empty input gives an empty array.
	/// </summary>
	public static string[] SplitUnlessBetween( string stringToSplit, char separator, char ignoreBetween, bool removeIgnoreChar = true )
	{
		char[] stringChars = stringToSplit.ToCharArray();
		bool ignore = false;
		List<char> buildingString = new List<char>();
		List<string> result = new List<string>();
		bool lastWasSeparator = false;
		for ( int i = 0; i < stringChars.Length; ++i )
		{
			if ( stringChars[ i ] == ignoreBetween )
			{
				lastWasSeparator = false;
				if ( !removeIgnoreChar )
				{
					buildingString.Add( stringChars[ i ] );
				}
				ignore = !ignore;
			}
			else if ( stringChars[ i ] == separator && !ignore )
			{
				char[] buildingStringChars = buildingString.ToArray();
				string buildingStringResult = new string( buildingStringChars );
				if ( buildingStringResult == null )
				{
					buildingStringResult = string.Empty;
				}
				lastWasSeparator = true;
				result.Add( buildingStringResult );
				buildingString.Clear();
			}
			else
			{
				lastWasSeparator = false;
				buildingString.Add( stringChars[ i ] );
			}
		}
		// lastWasSeparator adds the empty last field after a trailing separator; without it, "a,"
		// would yield only "a".
		if ( buildingString.Count > 0 || lastWasSeparator )
		{
			char[] buildingStringChars = buildingString.ToArray();
			string buildingStringResult = new string( buildingStringChars );
			if ( buildingStringResult == null )
			{
				buildingStringResult = string.Empty;
			}
			result.Add( buildingStringResult );
			buildingString.Clear();
		}
		return result.ToArray();
	}

	/// <summary>
	/// A null input gives an empty string rather than throwing.
	/// </summary>
	public static string RemoveCharacter(this string value, char charToRemove)
	{
		if(value == null)
		{
			value = string.Empty;
		}

		return value.Replace( charToRemove.ToString(), string.Empty );
	}

	public static string ShortenToUTF8ByteSize( this string textToShorten, int maxByteSize )
	{
		bool stringShortened;
		return ShortenToUTF8ByteSize( textToShorten, maxByteSize, out stringShortened );
	}

	/// <summary>
	/// A negative maxByteSize means no limit. Otherwise it adds up UTF-8 bytes per character,
	/// counting a surrogate pair as one unit, and cuts before the first unit that goes over. For
	/// "héllo" with max 2, h is 1 byte and é brings the total to 3, so the result is "h".
	/// </summary>
	public static string ShortenToUTF8ByteSize( this string textToShorten, int maxByteSize, out bool shortened )
	{
		shortened = false;
		if ( maxByteSize < 0 )
		{
			return textToShorten;
		}
		if ( System.Text.Encoding.UTF8.GetByteCount( textToShorten ) <= maxByteSize )
		{
			return textToShorten;
		}
		char[] charsOfPlayerName = textToShorten.ToCharArray();
		int shortenedLength = -1;
		int nameCharUTF8ByteCount = 0;
		for ( int i = 0; i < charsOfPlayerName.Length; ++i )
		{
			int charCount = ( char.IsHighSurrogate( charsOfPlayerName[ i ] ) && i + 1 < charsOfPlayerName.Length && char.IsLowSurrogate( charsOfPlayerName[ i + 1 ] ) ) ? 2 : 1;
			nameCharUTF8ByteCount += System.Text.Encoding.UTF8.GetByteCount( charsOfPlayerName, i, charCount );
			if ( nameCharUTF8ByteCount > maxByteSize )
			{
				// Go back one since the last char pushed it over the max byte size.
				shortenedLength = i;
				break;
			}
			// Skips the low surrogate already counted with its high surrogate.
			i += charCount - 1;
		}
		shortened = true;
		return textToShorten.Substring( 0, shortenedLength );
	}
}
