/*
 * Stand-in for the Persian text shaper that the scripts call as System.Collections.Fa.faConvert
 * (outside code, not served). It does the real work: each Persian/Arabic letter becomes its joined
 * presentation form by its neighbours (lam-alef as one ligature), then the string is reversed for
 * left-to-right display, with runs of digits and Latin text kept in reading order. Brackets are not
 * mirrored; the callers swap them.
 */
using System.Collections.Generic;
using System.Text;

namespace System.Collections
{
	public static class Fa
	{
		// letter -> isolated, final, initial, medial (0 where the letter has no such form)
		static readonly Dictionary<char, char[]> forms = new Dictionary<char, char[]>();
		static readonly Dictionary<char, char[]> lamAlef = new Dictionary<char, char[]>
		{
			{ '\u0627', new[] { '\uFEFB', '\uFEFC' } }, { '\u0622', new[] { '\uFEF5', '\uFEF6' } },
			{ '\u0623', new[] { '\uFEF7', '\uFEF8' } }, { '\u0625', new[] { '\uFEF9', '\uFEFA' } },
		};

		static Fa()
		{
			// Arabic letters U+0621..U+064A and their forms from U+FE80 on, two or four a letter.
			string rightOnly = "\u0622\u0623\u0624\u0625\u0627\u0629\u062F\u0630\u0631\u0632\u0648\u0649";
			char form = '\uFE80';
			forms['\u0621'] = new[] { form++, '\0', '\0', '\0' };
			for (char c = '\u0622'; c <= '\u064A'; c++)
			{
				if (c > '\u063A' && c < '\u0641') continue;
				if (rightOnly.IndexOf(c) >= 0) { forms[c] = new[] { form, (char)(form + 1), '\0', '\0' }; form += (char)2; }
				else { forms[c] = new[] { form, (char)(form + 1), (char)(form + 2), (char)(form + 3) }; form += (char)4; }
			}
			// Persian letters from Presentation Forms-A.
			forms['\u067E'] = new[] { '\uFB56', '\uFB57', '\uFB58', '\uFB59' };
			forms['\u0686'] = new[] { '\uFB7A', '\uFB7B', '\uFB7C', '\uFB7D' };
			forms['\u0698'] = new[] { '\uFB8A', '\uFB8B', '\0', '\0' };
			forms['\u06A9'] = new[] { '\uFB8E', '\uFB8F', '\uFB90', '\uFB91' };
			forms['\u06AF'] = new[] { '\uFB92', '\uFB93', '\uFB94', '\uFB95' };
			forms['\u06CC'] = new[] { '\uFBFC', '\uFBFD', '\uFBFE', '\uFBFF' };
		}

		static bool JoinsForward(char c) { return forms.TryGetValue(c, out char[] f) && f[2] != '\0'; }
		static bool IsLetter(char c) { return forms.ContainsKey(c) && c != '\u0621'; }

		public static string faConvert(string text)
		{
			if (string.IsNullOrEmpty(text)) return text;
			StringBuilder shaped = new StringBuilder();
			bool anyRtl = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (!forms.ContainsKey(c) && !IsRtl(c)) { shaped.Append(c); continue; }
				anyRtl = true;
				if (!forms.ContainsKey(c)) { shaped.Append(c); continue; }
				bool prev = i > 0 && JoinsForward(text[i - 1]);
				if (c == '\u0644' && i + 1 < text.Length && lamAlef.ContainsKey(text[i + 1]))
				{
					shaped.Append(lamAlef[text[i + 1]][prev ? 1 : 0]);
					i++;
					continue;
				}
				bool next = i + 1 < text.Length && IsLetter(text[i + 1]) && JoinsForward(c);
				char[] f = forms[c];
				shaped.Append(prev && next ? f[3] : prev && f[1] != '\0' ? f[1] : next ? f[2] : f[0]);
			}
			return anyRtl ? Reverse(shaped.ToString()) : text;
		}

		static bool IsRtl(char c) { return (c >= '\u0600' && c <= '\u06FF' && !IsDigit(c)) || (c >= '\uFB50' && c <= '\uFEFF'); }
		static bool IsDigit(char c) { return char.IsDigit(c) || (c >= '\u06F0' && c <= '\u06F9') || (c >= '\u0660' && c <= '\u0669'); }
		static bool IsLtr(char c) { return IsDigit(c) || (c < '\u0250' && char.IsLetter(c)); }

		/// <summary>Reverses for left-to-right display, keeping each run of digits and Latin text
		/// (with the spaces and marks inside it) in reading order.</summary>
		static string Reverse(string s)
		{
			bool[] ltr = new bool[s.Length];
			for (int i = 0; i < s.Length; i++) ltr[i] = IsLtr(s[i]);
			for (int i = 0; i < s.Length; i++)
			{
				if (ltr[i] || IsRtl(s[i])) continue;
				int j = i;
				while (j < s.Length && !IsLtr(s[j]) && !IsRtl(s[j])) j++;
				bool between = i > 0 && ltr[i - 1] && j < s.Length && ltr[j];
				for (int k = i; k < j; k++) ltr[k] = between;
				i = j - 1;
			}
			StringBuilder result = new StringBuilder();
			int end = s.Length;
			while (end > 0)
			{
				int start = end - 1;
				if (ltr[start])
				{
					while (start > 0 && ltr[start - 1]) start--;
					result.Append(s, start, end - start);
				}
				else result.Append(s[start]);
				end = start;
			}
			return result.ToString();
		}
	}
}
