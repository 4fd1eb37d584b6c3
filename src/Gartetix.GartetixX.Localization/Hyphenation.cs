using Gartetix.GartetixX.Data;

namespace Gartetix.GartetixX.Localization;

/// <summary>
/// Hyphenation points by a plain syllable rule (no dictionaries), the same for every language: in words of at least 7 letters a break
/// comes before the consonant (or ch, ck, ph, sh, th, sch, or a consonant followed by l or r) that starts a syllable, keeping at least
/// 3 letters and a vowel before it and 3 letters after it.
/// </summary>
public static class Hyphenation
{
    public enum HyphenDictionary
    {
        German = 0,
        English,
        French,
        Italian
    }

    /// <summary>
    /// Words shorter than 7 letters never get break points.
    /// </summary>
    private const int MinWordLength = 7;
    private const int MinPart = 3;
    private const string Vowels = "aeiouyäöüéèêàâîôûëïœæ";
    private static readonly string[] Inseparable = { "ch", "ck", "ph", "sh", "th" };

    public static HyphenDictionary GetHyphenDictionaryByPrintLanguageEnum(int aPrintLanguage)
    {
        switch ((PrintLanguage)aPrintLanguage)
        {
            case PrintLanguage.English:
                return HyphenDictionary.English;
            case PrintLanguage.French:
                return HyphenDictionary.French;
            case PrintLanguage.Italian:
                return HyphenDictionary.Italian;
            default:
                return HyphenDictionary.German;
        }
    }

    /// <summary>
    /// Positions in aText before which a soft hyphen may be inserted, ascending; null when there is none.
    /// </summary>
    public static int[] GetHyphenationPoints(string aText, HyphenDictionary aDictionary)
    {
        if (string.IsNullOrEmpty(aText))
        {
            return null;
        }

        var lPoints = new List<int>();
        int lStart = -1;
        // Runs to Length inclusive, so a word ending at the end of the text is still handled.
        for (int i = 0; i <= aText.Length; i++)
        {
            bool lLetter = i < aText.Length && char.IsLetter(aText[i]);
            if (lLetter && lStart < 0)
            {
                lStart = i;
            }
            else if (!lLetter && lStart >= 0)
            {
                // Lowercased so the vowel and onset tables also match capitals. The offset maps
                // word positions back into aText.
                AddWordPoints(aText.Substring(lStart, i - lStart).ToLowerInvariant(), lStart, lPoints);
                lStart = -1;
            }
        }

        return lPoints.Count > 0 ? lPoints.ToArray() : null;
    }

    private static void AddWordPoints(string aWord, int aOffset, List<int> aPoints)
    {
        if (aWord.Length < MinWordLength)
        {
            return;
        }

        // Keeps at least 3 letters on each side; an 8-letter word is only tested at positions 3 to
        // 5.
        for (int i = MinPart; i <= aWord.Length - MinPart; i++)
        {
            // Skips a break before a vowel, before the first vowel, inside an onset pair, or
            // within or just after "sch".
            if (IsVowel(aWord[i]) || !aWord.Substring(0, i).Any(IsVowel) || !IsVowel(aWord[i - 1]) && IsOnset(aWord.Substring(i - 1, 2)) || aWord.Substring(i - 1).StartsWith("sch"))
            {
                continue;
            }

            // The onset is 3 letters for sch, 2 for a pair and 1 otherwise, and a vowel must
            // follow it. E.g. "fenster": at 4 the onset "t" is followed by "e", giving "fens-ter".
            int lOnset = aWord.Substring(i).StartsWith("sch") ? 3 : IsOnset(aWord.Substring(i, 2)) ? 2 : 1;
            if (i + lOnset < aWord.Length && IsVowel(aWord[i + lOnset]))
            {
                aPoints.Add(aOffset + i);
            }
        }
    }

    private static bool IsOnset(string aPair)
    {
        // Expects exactly two characters. Callers pass Substring(i, 2) with i at most Length - 3.
        return Inseparable.Contains(aPair) || "bcdfgkpt".IndexOf(aPair[0]) >= 0 && (aPair[1] == 'l' || aPair[1] == 'r');
    }

    private static bool IsVowel(char aChar)
    {
        return Vowels.IndexOf(aChar) >= 0;
    }
}
