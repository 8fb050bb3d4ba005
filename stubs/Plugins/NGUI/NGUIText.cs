// Stands in for NGUI's NGUIText: the shared text settings of the label being measured, and plain glyph metrics
// (a full-width character is fontSize wide, any other printable one half of that).
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	public static UIFont bitmapFont;
	public static int fontSize = 16;
	public static float fontScale = 1f;
	public static float finalSpacingX = 0f;
	public static float finalLineHeight = 16f;
	public static int rectWidth = int.MaxValue;
	public static bool encoding = false;
	public static bool useSymbols = false;

	static readonly Regex sSymbol = new Regex(@"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[biusc]|/?sub|/?sup|/?url(?:=[^\]]*)?)\]");

	// a bitmap font has every glyph at hand, so there is nothing to request before measuring
	public static void Prepare(string text) { }

	public static float GetGlyphWidth(int ch, int prev)
	{
		if (ch < ' ') return 0f;
		bool wide = ch >= 0x2E80 || (ch >= 0x1100 && ch <= 0x115F);
		return (wide ? fontSize : Mathf.Round(fontSize * 0.5f)) * fontScale;
	}

	// the symbol of the current font whose sequence starts at the given index
	public static BMSymbol GetSymbol(string text, int index, int textLength)
	{
		if (bitmapFont == null || bitmapFont.symbols == null) return null;
		foreach (BMSymbol symbol in bitmapFont.symbols)
		{
			int length = symbol.sequence != null ? symbol.sequence.Length : 0;
			if (length > 0 && index + length <= textLength && string.CompareOrdinal(text, index, symbol.sequence, 0, length) == 0) return symbol;
		}
		return null;
	}

	// removes the colour and style codes such as [ff0000], [-], [b] and [url=...]
	public static string StripSymbols(string text)
	{
		return string.IsNullOrEmpty(text) ? text : sSymbol.Replace(text, "");
	}

	// size of the text laid out in lines no wider than rectWidth
	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		if (encoding) text = StripSymbols(text);
		float x = 0f, maxX = 0f;
		int lines = 1, prev = 0, length = text.Length;
		for (int i = 0; i < length; ++i)
		{
			int ch = text[i];
			if (ch == '\n')
			{
				maxX = Mathf.Max(maxX, x - finalSpacingX);
				x = 0f;
				prev = 0;
				++lines;
				continue;
			}
			BMSymbol symbol = useSymbols ? GetSymbol(text, i, length) : null;
			float w = symbol != null ? symbol.advance * fontScale : GetGlyphWidth(ch, prev);
			if (w == 0f) continue;
			if (x > 0f && x + w > rectWidth)
			{
				maxX = Mathf.Max(maxX, x - finalSpacingX);
				x = 0f;
				++lines;
			}
			x += w + finalSpacingX;
			if (symbol != null) { i += symbol.sequence.Length - 1; prev = 0; }
			else prev = ch;
		}
		maxX = Mathf.Max(maxX, x - finalSpacingX);
		return new Vector2(maxX, lines * finalLineHeight);
	}
}
