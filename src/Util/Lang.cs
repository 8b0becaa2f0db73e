using System;
using System.Linq;

namespace Dorlezo.Util
{
    public static class Lang
    {

        private static readonly string[] PLURAL_SUFFIX_ES =  new[] { "s", "x", "z", "ch", "sh" };
        private static readonly string[] PLURAL_SUFFIX_IES = new[] { "y" };
        private static readonly string[] PLURAL_SUFFIX_VOWEL_Y = new[] { "ay", "ey", "iy", "oy", "uy" };

        /// <summary>
        /// Any count other than 1, including 0 and negatives, gets the plural form.
        /// </summary>
        public static string Pluralize(string noun, int count)
        {
            // if it's 1, return it already!
            if (count == 1) return noun;

            // otherwise return its plural form
            if (EndsWith(noun, PLURAL_SUFFIX_ES, StringComparison.CurrentCultureIgnoreCase))
            {
                return noun + "es";
            }

            if (EndsWith(noun, PLURAL_SUFFIX_IES, StringComparison.CurrentCultureIgnoreCase)
                && !EndsWith(noun, PLURAL_SUFFIX_VOWEL_Y, StringComparison.CurrentCultureIgnoreCase))
            {
                // Drops a final y after a consonant before adding ies, so city becomes cities and
                // day becomes days.
                return noun.Remove(noun.Length - 1) + "ies";
            }
            // default fallback
            return noun + "s";
        }

        public static bool EndsWith(this string word, string[] endings, StringComparison comparison = StringComparison.CurrentCulture)
        {
            // Matches if the word ends with any one of the endings.
            return endings.Any(ending => word.EndsWith(ending, comparison));
        }
    }
}
