//  
//  三个算法的集合 ，
//  1，抽样
//  2，洗牌
//  3，根据权重随机
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 算法库
/// </summary>
public static class AlgorithmUtils
{
    
    /// <summary>
    /// 随机几个
    /// </summary>
    public static List<T> Sample4List<T>(T[] arr, int amount, bool shuffle = true)
    {
        // Indices come from SampleArrayIndexs and are mapped back to elements; an amount at or
        // above the length returns every element, shuffled when asked.
        List<T> result = new List<T>();
        int[] idxs = SampleArrayIndexs(arr.Length, amount, shuffle);
        foreach(int i in idxs)
        {
            result.Add(arr[i]);
        }
        return result;
    }

    /// <summary>
    /// Same as the array overload, for a list.
    /// </summary>
    public static List<T> Sample4List<T>(List<T> lst, int amount, bool sufffle = true)
    {
        List<T> result = new List<T>();
        int[] idxs = SampleArrayIndexs(lst.Count, amount, sufffle);
        foreach(int i in idxs)
        {
            result.Add(lst[i]);
        }
        return result;
    }
    
    /// <summary>
    /// 洗牌
    /// </summary>
    public static void Shuffle4List<T>(ref List<T> lst)
	{
		// Fisher–Yates from the end: Range with int arguments excludes its upper bound, so i + 1
		// lets element i stay in place and every order is equally likely. The list is changed in
		// place.
		for(int i = lst.Count - 1; i >= 0 ; i--)
		{
			int randIndex = UnityEngine.Random.Range(0, i + 1);
			T temp = lst[randIndex];
			lst[randIndex] = lst[i];
			lst[i] = temp;
		}
	}
	
    /// <summary>
    /// Shuffle the specified array.
    /// </summary>
    /// <param name="lst">Array.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static void Shuffle4Array<T>(ref T[] lst)
    {
        // Same in-place shuffle as Shuffle4List, for an array.
        for(int i = lst.Length - 1; i >= 0 ; i--)
        {
            int randIndex = UnityEngine.Random.Range(0, i + 1);
            T temp = lst[randIndex];
            lst[randIndex] = lst[i];
            lst[i] = temp;
        }
    }

    /// <summary>
    /// 随机3个位置 等同于"123"进行排列组合抽出3个。
    /// </summary>
    /// <returns>The sample 3 postion.</returns>
    public static int[] SampleArrayIndexs(int count, int amount, bool shuffle = true)
    {
        List<int> lst = new List<int>();
        for(int i = 0; i < count; i ++ )
        {
            lst.Add(i);
        }
        // Asking for all or more indices returns all of them, 0 to count-1, in order or shuffled.
        if(amount >= count)//大于等于就直接洗牌返回一个新的合格的list
        {
            if(shuffle)
                AlgorithmUtils.Shuffle4List(ref lst);
            return lst.ToArray();
        }
        
        amount = Mathf.Min(amount, count);
        // Takes whichever side needs fewer random removals: count 10 and amount 3 draws 3 indices
        // out of the pool, while amount 8 removes 2 at random and keeps the other 8 in ascending
        // order. Drawn picks are already in random order; the kept ones stay ordered unless
        // shuffle is set.
        if(amount <= count/2){
            List<int> resultLst = new List<int>();
            for(int i = 0; i < amount; i++)
            {
                int index = UnityEngine.Random.Range(0,lst.Count);
                resultLst.Add(lst[index]);
                lst.RemoveAt(index);
            }
            if(shuffle)
                AlgorithmUtils.Shuffle4List(ref resultLst);
            return resultLst.ToArray();
        }
        else{
            for(int i = 0; i < count - amount; i++)
            {
                lst.RemoveAt(UnityEngine.Random.Range(0,lst.Count));
            }
            if(shuffle)
                AlgorithmUtils.Shuffle4List(ref lst);
            return lst.ToArray();;
        }
    }
    
    /// <summary>
    /// A null or empty array gives default(T).
    /// </summary>
    public static T RandomItemInArray<T>(T[] arrT)
    {
        if(arrT == null || arrT.Length == 0)
            return default(T);
        else
            return arrT[UnityEngine.Random.Range(0, arrT.Length)];
    }

    /// <summary>
    /// 根据各个对象的权重随机一个对象的索引
    /// </summary>
    /// <param name="list">List.</param>
    /// <param name="count">Count.</param>
    /// <param name="weightExtractor">Weight extractor.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static int RandomIndexInWeightList<T>(List<T> list, int count, Func<T, int> weightExtractor)
    {
        // Each of the first count items gets an inclusive range as wide as its weight. Weights 3,
        // 1, 2 give [0,2], [3,3], [4,5] and total 6; Range(0, 6) yields 0 to 5, and a roll of 3
        // returns index 1. A null list or nothing to consider returns -1.
        if(list == null)
            return -1;
        int d_count = Mathf.Min(list.Count, count);
        if(d_count <= 0)
            return -1;
        List<KeyValuePair<int, int>> lst_range = new List<KeyValuePair<int, int>>(d_count);
        int total = 0;
        for(int i = 0; i < d_count; i ++)
        {
            int weight = weightExtractor(list[i]);
            int startWeight = 0;
            if(i == 0) 
                startWeight = 0;
            else if( i > 0)
            {
                KeyValuePair<int, int> pair = lst_range[i-1];
                startWeight = pair.Value + 1;
            }
            lst_range.Add(new KeyValuePair<int, int>(startWeight, startWeight + weight - 1));
            total += weight;
        }
        int rand = UnityEngine.Random.Range(0, total);//前是闭区间，后是开区间
        int result = 0;
        // If no range holds the roll, the loop leaves result at the last index considered.
        for(int i = 0; i < d_count; i++)
        {
            result = i;
            if(rand >= lst_range[i].Key && rand <= lst_range[i].Value)
            {
                break;
            }
        }
        return result;
    }

    #region MD5
    /// <summary>
    /// 对utf8编码的字符串求md5
    /// </summary>
    public static string HashUtf8MD5(string text)
    {
        return HashTextMD5(text, UTF8Encoding.UTF8);
    }

    /// <summary>
    /// 对字符串求md5
    /// </summary>
    public static string HashTextMD5(string text, Encoding encoder)
    {
        return AlgorithmUtils.HashMD5(encoder.GetBytes(text));
    }

    /// <summary>
    /// 对二进制数据求md5
    /// </summary>
    public static string HashMD5(byte[] bs)
    {
        // Returns the 16-byte digest as 32 lowercase hex digits, two per byte via the x2 format.
        MD5 md5 = System.Security.Cryptography.MD5.Create();
        bs = md5.ComputeHash(bs, 0, bs.Length);
        StringBuilder sb = new StringBuilder();
        foreach (byte b in bs)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
    #endregion
}
