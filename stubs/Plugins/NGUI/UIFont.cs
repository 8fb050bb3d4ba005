// Stands in for NGUI's UIFont and BMSymbol: a bitmap font, here only its symbols (character sequences shown as sprites).
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BMSymbol
{
	public string sequence;
	public int advance = 0;
}

public class UIFont : MonoBehaviour
{
	[SerializeField] List<BMSymbol> mSymbols = new List<BMSymbol>();

	public List<BMSymbol> symbols { get { return mSymbols; } }
}
