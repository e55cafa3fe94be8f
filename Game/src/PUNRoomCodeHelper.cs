/*
 * Builds and reads room codes made from the twenty consonants in CHARACTER_OPTIONS, with the
 * server region hidden in the first two characters. GenerateRoomCode gets a 4-bit key from
 * GenerateRegionCode. It puts the key's high two bits in the low bits of the first character's
 * index and its low two bits in the second's, keeps the upper bits random and fills the remaining
 * slots with random letters. ExtractRegion reverses this through CharToCode and BYTE_2_REGION.
 * GetRegion separately maps Photon region names to the enum.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PUNRoomCodeHelper {
    /// <summary>
    /// Holds B through Z without A, E, I, O, U or Y. CharToCode maps each letter back to its index
    /// 0-19, and the region bits depend on that exact order.
    /// </summary>
    public readonly static char[] CHARACTER_OPTIONS = new char[] { 'B', 'C', 'D', 'F', 'G', 'H', 'J', 'K', 'L', 'M', 'N', 'P', 'Q', 'R', 'S', 'T', 'V', 'W', 'X', 'Z' };

    //  The region code for a room code
    public readonly static EPUNRegion[] BYTE_2_REGION = new EPUNRegion[] {
        EPUNRegion.US,
        EPUNRegion.US,
        EPUNRegion.USW,
        EPUNRegion.USW,
        EPUNRegion.EU,
        EPUNRegion.EU,
        EPUNRegion.AU,
        EPUNRegion.AU,
        EPUNRegion.ASIA,
        EPUNRegion.CAE,
        EPUNRegion.IN,
        EPUNRegion.JP,
        EPUNRegion.RU,
        EPUNRegion.RUE,
        EPUNRegion.SA,
        EPUNRegion.KR
    };

    /// <summary>
    /// Keys are the lowercase enum names, the same text ServerRegionStr produces.
    /// </summary>
    private readonly static Dictionary<string, EPUNRegion> STR_2_REGION = new Dictionary<string, EPUNRegion>() {
        {"us", EPUNRegion.US },
        {"usw", EPUNRegion.USW },
        {"eu", EPUNRegion.EU },
        {"au", EPUNRegion.AU },
        {"asia", EPUNRegion.ASIA },
        {"cae", EPUNRegion.CAE },
        {"in", EPUNRegion.IN },
        {"jp", EPUNRegion.JP },
        {"ru", EPUNRegion.RU },
        {"rue", EPUNRegion.RUE },
        {"sa", EPUNRegion.SA },
        {"kr", EPUNRegion.KR },
    };
    /// <summary>
    /// A name not in the table gives Unknown rather than an exception.
    /// </summary>
    public static EPUNRegion GetRegion(string region) {
        //  Case insensitive. String comparison is case sensitive.
        var result = EPUNRegion.Unknown;
        region = region.ToLower();
        if (STR_2_REGION.ContainsKey(region)) {
            result = STR_2_REGION[region];
        }
        return result;
    }

    /// <summary>
    /// Example with 5 digits and EU: the first two slots get random 0-4, shifted left two (say 3
    /// and 1 become 12 and 4). EU's key, 0x4 or 0x5 (say 0x5), splits into 1 and 1, giving indexes
    /// 13 and 5, that is 'R' and 'H', and three random letters follow. The highest possible index
    /// is 16 | 3 = 19, the last consonant.
    /// </summary>
    public static string GenerateRoomCode(EPUNRegion serverRegion, int digits = 5) {
        // Fewer than two characters cannot hold the region bits, so null is returned and callers
        // must handle it.
        if (digits < 2) {
            Debug.LogError("[PUNCodeGenerator] Requested room code w/ less than 3 digits!");
            return null;
        }
        var resultChars = new char[digits];
        // Range(0,5) with ints yields 0-4. Until the final loop the chars hold small integers, not
        // letters.
        resultChars[0] = (char)UnityEngine.Random.Range(0,5);
        resultChars[1] = (char)UnityEngine.Random.Range(0,5);
        resultChars[0] <<= 2;
        resultChars[1] <<= 2;
        SetRegionBits(serverRegion, ref resultChars);
        // Slots from the third on are random indexes 0-19 that carry no region information.
        for (var i = 2; i < digits; ++i) {
            resultChars[i] = (char)UnityEngine.Random.Range(0, CHARACTER_OPTIONS.Length);
        }
        // Converts every index to its consonant; before this loop the array holds numbers.
        for (var i = 0; i < digits; ++i) {
            resultChars[i] = GenerateAlphabeticCharacter((int)resultChars[i]);
        }

        return new string(resultChars);
    }

    /// <summary>
    /// Relies on both slots having their low two bits clear, which the shift in GenerateRoomCode
    /// ensures, so the OR sets exactly those bits.
    /// </summary>
    private static void SetRegionBits(EPUNRegion serverRegion, ref char[] chars) {
        var chunk = GenerateRegionCode(serverRegion);
        chars[0] |= (char)(chunk >> 2);
        chars[1] |= (char)(chunk & (byte)0x3);
    }

    /// <summary>
    /// Returns a 4-bit key. US, USW, EU and AU own two keys each, with the lowest bit random, so US
    /// gives 0 or 1, and the others own one key each from 8 to 15. A region not listed, Unknown
    /// included, returns 0, which ExtractRegion reads as US.
    /// </summary>
    public static byte GenerateRegionCode(EPUNRegion region) {
        var regionKey = (byte)0;
        var hasChildRegion = false;
        switch (region) {
            case EPUNRegion.US:
                regionKey = 0x0;
                hasChildRegion = true;
                break;
            case EPUNRegion.USW:
                regionKey = 0x2;
                hasChildRegion = true;
                break;
            case EPUNRegion.EU:
                regionKey = 0x4;
                hasChildRegion = true;
                break;
            case EPUNRegion.AU:
                regionKey = 0x6;
                hasChildRegion = true;
                break;
            case EPUNRegion.ASIA:
                regionKey = 0x8;
                break;
            case EPUNRegion.CAE:
                regionKey = 0x9;
                break;
            case EPUNRegion.IN:
                regionKey = 0xa;
                break;
            case EPUNRegion.JP:
                regionKey = 0xb;
                break;
            case EPUNRegion.RU:
                regionKey = 0xc;
                break;
            case EPUNRegion.RUE:
                regionKey = 0xd;
                break;
            case EPUNRegion.SA:
                regionKey = 0xe;
                break;
            case EPUNRegion.KR:
                regionKey = 0xf;
                break;
        }
        if (hasChildRegion) {
            var randomRegionChild = (byte)UnityEngine.Random.Range(0, 2);
            regionKey |= randomRegionChild;
        }
        return regionKey;
    }

    /// <summary>
    /// Reads only the first two characters and ignores the rest; the code is uppercased first, so
    /// lowercase codes decode the same. Codes shorter than two characters give Unknown.
    /// </summary>
    public static EPUNRegion ExtractRegion(string roomCode) {
        var retVal = EPUNRegion.Unknown;
        if (roomCode.Length >= 2) {
            roomCode = roomCode.ToUpper();
            var char0 = CharToCode(roomCode[0]);
            var char1 = CharToCode(roomCode[1]);
            // Uses the low two bits of each index. E.g. 'R' (13) and 'H' (5) give 1 and 1, so the
            // key is 0b0101 = 5, which is EU.
            var regionKey = (byte)((char0 & (byte)0x3) << 2);
            regionKey |= (byte)(char1 & (byte)0x3);
            retVal = BYTE_2_REGION[regionKey];

        }
        return retVal;
    }

    /// <summary>
    /// Expects an uppercase letter from CHARACTER_OPTIONS. E.g. 'F' is 70 and one vowel (E) is at
    /// or below it, so 70 - 67 = 3, its index.
    /// </summary>
    public static byte CharToCode(char c) {
        //  Remove all vowels, starting at 'B', shift to get a value 0-19.
        var retVal = c;
        var shift = (char)0;
        if (c >= 'Y') {
            shift++;
        }
        if (c >= 'U') {
            shift++;
        }
        if (c >= 'O') {
            shift++;
        }
        if (c >= 'I') {
            shift++;
        }
        if (c >= 'E') {
            shift++;
        }
        retVal -= (char)(shift+66);
        return (byte)retVal;
    }

    private static char GenerateAlphabeticCharacter() {
        var idx = UnityEngine.Random.Range(0, CHARACTER_OPTIONS.Length);
        return CHARACTER_OPTIONS[idx];
    }

    /// <summary>
    /// Inverse of CharToCode for indexes 0-19.
    /// </summary>
    private static char GenerateAlphabeticCharacter(int idx) {
        if (idx < 0 || idx >= CHARACTER_OPTIONS.Length) {
            Debug.LogError("[PUNCodeGenerator] Invalid code index!");
        }
        return CHARACTER_OPTIONS[idx];
    }
}
