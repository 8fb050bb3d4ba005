/*
 * Checks TypeParser's conversions from text to colors, vectors and collections, covering both what
 * it accepts and what malformed input yields.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TypeParserTests
{
    [Fact]
    public void ParsesQuotedPartsAndRefusesWrongPartCounts()
    {
        Color c;
        Assert.True(TypeParser.TryParseColor("\"1,0,0.5,1\"", out c));
        Assert.Equal(new Color(1f, 0f, 0.5f, 1f), c);
        Assert.False(TypeParser.TryParseColor("1,0,0", out c));
        Assert.Equal(Color.black, c);
        Vector3 v;
        Assert.False(TypeParser.TryParseVector3("1,x,3", out v));
    }

    [Fact]
    public void CollectionsFillDefaultsForBadEntries()
    {
        Assert.Equal(new[] { 1, 0, 3 }, TypeParser.ParseArray<int>("1;x;3"));
        Assert.Empty(TypeParser.ParseArray<int>(null));

        // A repeated key keeps its first value, and the unparsable pair becomes key 0 with a null
        // value, so four entries give three keys.
        Dictionary<int, string> dict = TypeParser.ParseDictionary<int, string>("1,a;1,b;x,c;2,d");
        Assert.Equal("a", dict[1]);
        Assert.Null(dict[0]);
        Assert.Equal("d", dict[2]);
        Assert.Equal(3, dict.Count);

        // Unlike the dictionary, the list keeps duplicate keys and turns the bad pair into (0, 0).
        List<KeyValuePair<int, int>> list = TypeParser.ParseList<int, int>("1,2;1,3;x,5");
        Assert.Equal(new[] { new KeyValuePair<int, int>(1, 2), new KeyValuePair<int, int>(1, 3), new KeyValuePair<int, int>(0, 0) }, list);
    }
}
