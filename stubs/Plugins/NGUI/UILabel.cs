// Stands in for NGUI's UILabel: keeps its text and style, and measures the printed size through NGUIText; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] protected string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] int mFontSize = 16;
	[SerializeField] FontStyle mFontStyle = FontStyle.Normal;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] bool mEncoding = true;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] int mSpacingX = 0;
	[SerializeField] int mSpacingY = 0;
	[SerializeField] bool mApplyGradient = false;
	[SerializeField] Color mGradientTop = Color.white;
	[SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

	Vector2 mPrintedSize = Vector2.zero;
	bool mShouldBeProcessed = true;

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null) value = "";
			if (mText == value) return;
			mText = value;
			MarkAsChanged();
			ProcessText();
		}
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set { if (mFont != value) { mFont = value; mTrueTypeFont = null; MarkAsChanged(); } }
	}

	public Font trueTypeFont
	{
		get { return mTrueTypeFont; }
		set { if (mTrueTypeFont != value) { mTrueTypeFont = value; mFont = null; MarkAsChanged(); } }
	}

	// either kind of font: a Font or a UIFont
	public Object ambigiousFont
	{
		get { return mTrueTypeFont != null ? (Object)mTrueTypeFont : mFont; }
		set
		{
			Font ttf = value as Font;
			if (ttf != null) trueTypeFont = ttf;
			else bitmapFont = value as UIFont;
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { if (mFontSize != value) { mFontSize = value; MarkAsChanged(); } }
	}

	public FontStyle fontStyle
	{
		get { return mFontStyle; }
		set { if (mFontStyle != value) { mFontStyle = value; MarkAsChanged(); } }
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		set { if (mAlignment != value) { mAlignment = value; MarkAsChanged(); } }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { if (mEffectStyle != value) { mEffectStyle = value; MarkAsChanged(); } }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; MarkAsChanged(); }
	}

	public Vector2 effectDistance
	{
		get { return mEffectDistance; }
		set { mEffectDistance = value; MarkAsChanged(); }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { if (mOverflow != value) { mOverflow = value; MarkAsChanged(); } }
	}

	public int spacingX
	{
		get { return mSpacingX; }
		set { if (mSpacingX != value) { mSpacingX = value; MarkAsChanged(); } }
	}

	public int spacingY
	{
		get { return mSpacingY; }
		set { if (mSpacingY != value) { mSpacingY = value; MarkAsChanged(); } }
	}

	public bool applyGradient
	{
		get { return mApplyGradient; }
		set { mApplyGradient = value; MarkAsChanged(); }
	}

	public Color gradientTop
	{
		get { return mGradientTop; }
		set { mGradientTop = value; MarkAsChanged(); }
	}

	public Color gradientBottom
	{
		get { return mGradientBottom; }
		set { mGradientBottom = value; MarkAsChanged(); }
	}

	public Vector2 printedSize
	{
		get
		{
			if (mShouldBeProcessed) ProcessText();
			return mPrintedSize;
		}
	}

	public override void MarkAsChanged()
	{
		mShouldBeProcessed = true;
		base.MarkAsChanged();
	}

	// copies this label's settings into NGUIText, which measures for it
	public void UpdateNGUIText()
	{
		// The TrueType font, font style and alignment are not passed to NGUIText here, unlike
		// NGUI's UILabel, so the measured size leaves them out.
		NGUIText.bitmapFont = mFont;
		NGUIText.fontSize = mFontSize;
		NGUIText.fontScale = 1f;
		NGUIText.finalSpacingX = mSpacingX;
		NGUIText.finalLineHeight = mFontSize + mSpacingY;
		NGUIText.encoding = mEncoding;
		NGUIText.useSymbols = mEncoding && mFont != null && mFont.symbols.Count > 0;
		NGUIText.rectWidth = mOverflow == Overflow.ResizeFreely ? int.MaxValue : mWidth;
	}

	// measures the text and, as the overflow method asks, resizes the label to it
	void ProcessText()
	{
		mShouldBeProcessed = false;
		UpdateNGUIText();
		mPrintedSize = NGUIText.CalculatePrintedSize(mText);
		// ShrinkContent and ClampContent change nothing here, whereas NGUI's UILabel shrinks the
		// font or cuts the text until it fits the label.
		if (mOverflow == Overflow.ResizeFreely) mWidth = Mathf.CeilToInt(mPrintedSize.x);
		if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) mHeight = Mathf.CeilToInt(mPrintedSize.y);
	}

	public override void MakePixelPerfect()
	{
		ProcessText();
		base.MakePixelPerfect();
	}
}
