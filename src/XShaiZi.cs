/*
 * Random helpers that all draw from one shared System.Random seeded with XTime.TimeStamp: ranges,
 * percentage rolls, weighted index picks, a random dictionary key and draws without repetition.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class XShaiZi
{

    static System.Random r = new System.Random(XTime.TimeStamp);

    public static int Range(int min,int max)
    {
        return r.Next(min, max);
    }

    public static float Range(float min,float max)
    {
        return (float)r.NextDouble() * (max - min) + min;
    }

    public static bool isProb100(int prob)
    {
        // Rolls 0 to 99, so prob 30 succeeds on 30 of 100 outcomes.
        int rand = XShaiZi.Range(0, 100);
        return rand < prob;
    }

	public static bool isProb100(float prob)
	{
		if(prob<=0)
		{
			return false;
		}
		float rand = XShaiZi.Range(0f, 100f);
		return rand <= prob;
	}

    public static bool RandBool()
    {
        return XShaiZi.Range(0, 2) != 0;
    }

    //随机出int的下标序号，范围不能取到int[].length，0表示第一个数
    public static int RandProb(int[] prob_s)
    {
		int prob = 0;
		foreach (int a in prob_s)
		{
			prob += a;
		}
		if(prob<=0)
		{
			return -1;
		}
		// Weights are spent in order until the roll goes negative: weights {1,3} total 4, roll 0
		// gives index 0 and rolls 1 to 3 give index 1; a total of 0 or less returns -1.
		int rand_num = XShaiZi.Range(0, prob);
		int i = 0;
		foreach (int a in prob_s)
		{
			rand_num -= a;
			if(rand_num<0)
			{
				return i;
			}
			++i;
		}
        return -1;
    }




    /// <summary>
    /// Shuffles in place and returns the same list, each pass swapping a random index among the
    /// first Count-i elements into the last unfixed slot.
    /// </summary>
    static List<T> KnuthDurstenfeldShuffle<T>(List<T> _array)
    {
        for (int i = 0; i < _array.Count; i++)
        {
            int j = XShaiZi.Range(0, _array.Count - i);
            T tmp = _array[j];
            _array[j] = _array[_array.Count - 1 - i];
            _array[_array.Count - 1 - i] = tmp;
        }
        return _array;
    }
    

    public static T RandDictionaryOne<T, U>(Dictionary<T, U> dict)
    {
		if(dict.Count<=0)
		{
			return default(T);
		}
        int index = XShaiZi.Range(0, dict.Count);
        int j = 0;
        foreach (KeyValuePair<T, U> a in dict)
        {
            if (j++ == index)
            {
                return a.Key;
            }
        }
        return default(T);
    }

    //从池子bag中不重复的抽取c个。0<c<=bag.Count     
    public static List<T> NoRepeatRandom<T>(List<T> bag, int c)
    {
        // Draws come from a copy, so the caller's list is unchanged; c above Count returns null,
        // and c of 0 or less returns an empty list.
        if (c > bag.Count)
        {
            return null;
        }
        List<T> cur_bag = new List<T>();
        for (int i = 0; i < bag.Count; i++)
        {
            cur_bag.Add(bag[i]);
        }

        List<T> ret_arr = new List<T>();
        int idx = 0;
        for (int i = 0; i < c; i++)
        {
            if (cur_bag.Count <= 0)
            {
                break;
            }
            idx = XShaiZi.Range(0, cur_bag.Count);
            ret_arr.Add(cur_bag[idx]);
            cur_bag.RemoveAt(idx);
        }

        return ret_arr;
    }
}
