// Stand-in for the Fa Persian text library: shapes Persian/Arabic letters into their presentation
// forms by their neighbours and puts each line into visual (right-to-left) order.
using System.Collections.Generic;
using System.Text;

public static class Fa
{
    private const char Lam = '\u0644';
    private const char Tatweel = '\u0640';

    // Letter -> { isolated, final, initial, medial }; letters that do not join to the next one
    // have no initial or medial form (0).
    private static readonly Dictionary<char, char[]> Forms = new Dictionary<char, char[]>
    {
        { '\u0621', new[] { '\uFE80', '\0', '\0', '\0' } },           // hamza, joins neither side
        { '\u0622', new[] { '\uFE81', '\uFE82', '\0', '\0' } },       // alef madda
        { '\u0623', new[] { '\uFE83', '\uFE84', '\0', '\0' } },       // alef hamza above
        { '\u0624', new[] { '\uFE85', '\uFE86', '\0', '\0' } },       // waw hamza
        { '\u0625', new[] { '\uFE87', '\uFE88', '\0', '\0' } },       // alef hamza below
        { '\u0626', new[] { '\uFE89', '\uFE8A', '\uFE8B', '\uFE8C' } }, // yeh hamza
        { '\u0627', new[] { '\uFE8D', '\uFE8E', '\0', '\0' } },       // alef
        { '\u0628', new[] { '\uFE8F', '\uFE90', '\uFE91', '\uFE92' } }, // beh
        { '\u0629', new[] { '\uFE93', '\uFE94', '\0', '\0' } },       // teh marbuta
        { '\u062A', new[] { '\uFE95', '\uFE96', '\uFE97', '\uFE98' } }, // teh
        { '\u062B', new[] { '\uFE99', '\uFE9A', '\uFE9B', '\uFE9C' } }, // theh
        { '\u062C', new[] { '\uFE9D', '\uFE9E', '\uFE9F', '\uFEA0' } }, // jeem
        { '\u062D', new[] { '\uFEA1', '\uFEA2', '\uFEA3', '\uFEA4' } }, // hah
        { '\u062E', new[] { '\uFEA5', '\uFEA6', '\uFEA7', '\uFEA8' } }, // khah
        { '\u062F', new[] { '\uFEA9', '\uFEAA', '\0', '\0' } },       // dal
        { '\u0630', new[] { '\uFEAB', '\uFEAC', '\0', '\0' } },       // thal
        { '\u0631', new[] { '\uFEAD', '\uFEAE', '\0', '\0' } },       // reh
        { '\u0632', new[] { '\uFEAF', '\uFEB0', '\0', '\0' } },       // zain
        { '\u0633', new[] { '\uFEB1', '\uFEB2', '\uFEB3', '\uFEB4' } }, // seen
        { '\u0634', new[] { '\uFEB5', '\uFEB6', '\uFEB7', '\uFEB8' } }, // sheen
        { '\u0635', new[] { '\uFEB9', '\uFEBA', '\uFEBB', '\uFEBC' } }, // sad
        { '\u0636', new[] { '\uFEBD', '\uFEBE', '\uFEBF', '\uFEC0' } }, // dad
        { '\u0637', new[] { '\uFEC1', '\uFEC2', '\uFEC3', '\uFEC4' } }, // tah
        { '\u0638', new[] { '\uFEC5', '\uFEC6', '\uFEC7', '\uFEC8' } }, // zah
        { '\u0639', new[] { '\uFEC9', '\uFECA', '\uFECB', '\uFECC' } }, // ain
        { '\u063A', new[] { '\uFECD', '\uFECE', '\uFECF', '\uFED0' } }, // ghain
        { '\u0641', new[] { '\uFED1', '\uFED2', '\uFED3', '\uFED4' } }, // feh
        { '\u0642', new[] { '\uFED5', '\uFED6', '\uFED7', '\uFED8' } }, // qaf
        { '\u0643', new[] { '\uFED9', '\uFEDA', '\uFEDB', '\uFEDC' } }, // arabic kaf
        { '\u0644', new[] { '\uFEDD', '\uFEDE', '\uFEDF', '\uFEE0' } }, // lam
        { '\u0645', new[] { '\uFEE1', '\uFEE2', '\uFEE3', '\uFEE4' } }, // meem
        { '\u0646', new[] { '\uFEE5', '\uFEE6', '\uFEE7', '\uFEE8' } }, // noon
        { '\u0647', new[] { '\uFEE9', '\uFEEA', '\uFEEB', '\uFEEC' } }, // heh
        { '\u0648', new[] { '\uFEED', '\uFEEE', '\0', '\0' } },       // waw
        { '\u0649', new[] { '\uFEEF', '\uFEF0', '\0', '\0' } },       // alef maksura
        { '\u064A', new[] { '\uFEF1', '\uFEF2', '\uFEF3', '\uFEF4' } }, // arabic yeh
        { '\u067E', new[] { '\uFB56', '\uFB57', '\uFB58', '\uFB59' } }, // peh
        { '\u0686', new[] { '\uFB7A', '\uFB7B', '\uFB7C', '\uFB7D' } }, // tcheh
        { '\u0698', new[] { '\uFB8A', '\uFB8B', '\0', '\0' } },       // jeh
        { '\u06A9', new[] { '\uFB8E', '\uFB8F', '\uFB90', '\uFB91' } }, // keheh (persian kaf)
        { '\u06AF', new[] { '\uFB92', '\uFB93', '\uFB94', '\uFB95' } }, // gaf
        { '\u06CC', new[] { '\uFBFC', '\uFBFD', '\uFBFE', '\uFBFF' } }, // farsi yeh
    };

    // Alef after lam -> { isolated, final } lam-alef ligature.
    private static readonly Dictionary<char, char[]> LamAlef = new Dictionary<char, char[]>
    {
        { '\u0622', new[] { '\uFEF5', '\uFEF6' } },
        { '\u0623', new[] { '\uFEF7', '\uFEF8' } },
        { '\u0625', new[] { '\uFEF9', '\uFEFA' } },
        { '\u0627', new[] { '\uFEFB', '\uFEFC' } },
    };

    public static string faConvert(this string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return s;
        }
        StringBuilder result = new StringBuilder(s.Length);
        int start = 0;
        for (int i = 0; i <= s.Length; i++)
        {
            if (i == s.Length || s[i] == '\n' || s[i] == '\r')
            {
                result.Append(ConvertLine(s.Substring(start, i - start)));
                if (i < s.Length)
                {
                    result.Append(s[i]);
                }
                start = i + 1;
            }
        }
        return result.ToString();
    }

    private static string ConvertLine(string line)
    {
        bool hasArabic = false;
        foreach (char c in line)
        {
            if (IsArabic(c))
            {
                hasArabic = true;
                break;
            }
        }
        if (!hasArabic)
        {
            return line;
        }
        return ToVisualOrder(Shape(line));
    }

    private static string Shape(string line)
    {
        StringBuilder shaped = new StringBuilder(line.Length);
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            char[] forms;
            if (!Forms.TryGetValue(c, out forms))
            {
                shaped.Append(c);
                continue;
            }
            char before = Neighbour(line, i, -1);
            bool joinsBefore = JoinsToNext(before) && JoinsToPrevious(c);
            char[] ligature;
            if (c == Lam && i + 1 < line.Length && LamAlef.TryGetValue(line[i + 1], out ligature))
            {
                shaped.Append(joinsBefore ? ligature[1] : ligature[0]);
                i++;
                continue;
            }
            char after = Neighbour(line, i, 1);
            bool joinsAfter = JoinsToPrevious(after) && JoinsToNext(c);
            if (joinsBefore && joinsAfter)
            {
                shaped.Append(forms[3]);
            }
            else if (joinsBefore)
            {
                shaped.Append(forms[1]);
            }
            else if (joinsAfter)
            {
                shaped.Append(forms[2]);
            }
            else
            {
                shaped.Append(forms[0]);
            }
        }
        return shaped.ToString();
    }

    // The nearest character before (step -1) or after (step 1) position i, skipping the vowel
    // marks that sit on letters; '\0' when there is none.
    private static char Neighbour(string line, int i, int step)
    {
        for (int j = i + step; j >= 0 && j < line.Length; j += step)
        {
            if (!IsMark(line[j]))
            {
                return line[j];
            }
        }
        return '\0';
    }

    private static bool JoinsToNext(char c)
    {
        char[] forms;
        return c == Tatweel || (Forms.TryGetValue(c, out forms) && forms[2] != '\0');
    }

    private static bool JoinsToPrevious(char c)
    {
        char[] forms;
        return c == Tatweel || (Forms.TryGetValue(c, out forms) && forms[1] != '\0');
    }

    private static bool IsMark(char c)
    {
        return char.GetUnicodeCategory(c) == System.Globalization.UnicodeCategory.NonSpacingMark;
    }

    // Right-to-left letters (and their marks): the Arabic blocks and presentation forms, not the
    // digits or punctuation in them.
    private static bool IsArabic(char c)
    {
        bool inBlock = (c >= '\u0600' && c <= '\u06FF') || (c >= '\u0750' && c <= '\u077F')
            || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFE');
        return inBlock && !char.IsDigit(c) && (char.IsLetter(c) || IsMark(c));
    }

    private static bool IsLeftToRight(char c)
    {
        return char.IsLetterOrDigit(c) && !IsArabic(c);
    }

    // The line reversed, except that each run from a left-to-right letter or digit to the last
    // such one before the next Arabic letter keeps its own order.
    private static string ToVisualOrder(string line)
    {
        StringBuilder visual = new StringBuilder(line.Length);
        int i = line.Length - 1;
        while (i >= 0)
        {
            if (!IsLeftToRight(line[i]))
            {
                visual.Append(Mirror(line[i]));
                i--;
                continue;
            }
            int end = i;
            int start = i;
            for (int j = i - 1; j >= 0 && !IsArabic(line[j]); j--)
            {
                if (IsLeftToRight(line[j]))
                {
                    start = j;
                }
            }
            visual.Append(line, start, end - start + 1);
            i = start - 1;
        }
        return visual.ToString();
    }

    // Brackets outside the left-to-right runs turn round with the text.
    private static char Mirror(char c)
    {
        switch (c)
        {
            case '(': return ')';
            case ')': return '(';
            case '[': return ']';
            case ']': return '[';
            case '{': return '}';
            case '}': return '{';
            case '<': return '>';
            case '>': return '<';
            case '\u00AB': return '\u00BB';
            case '\u00BB': return '\u00AB';
            default: return c;
        }
    }
}
