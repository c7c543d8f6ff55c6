/*
 * Converts between delimited strings and lists or dictionaries of parsed values. XStrAry<T> splits
 * a string on a separator and parses each piece to T, through T's static TryParse(string, out T)
 * when it has one and Convert.ChangeType otherwise. XStrAryAry nests two such splits to build a
 * list of string lists. XStrDict<T, U> builds a dictionary either from "key,value|key,value" pairs
 * or from a keys half and a values half, parsing both with XStrAry. The non-generic classes are
 * static shortcuts that build an instance with the given separators, run Read or Write, and return
 * the result.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System;
using LitJson;

public class XStrAry<T>
{
    const String k_default_separator = ",";
    System.Type t;
    /// <summary>
    /// TryParse(string, out T) is looked up once per instance in Init; it is null for types such as
    /// string that have no such method.
    /// </summary>
    MethodInfo tryParse;

    String separator = k_default_separator;
    public List<T> ary = new List<T>();

    /// <summary>
    /// An empty or null separator falls back to ",".
    /// </summary>
    public XStrAry(String separator = k_default_separator)
    {
        Init();

        if (!string.IsNullOrEmpty(separator))
        {
            this.separator = separator;
        }
    }

    private void Init()
    {
        var testString = "";
        var testType = testString.GetType();

        t = typeof(T);
        // The by-ref second parameter matches the out parameter, so for T = int this finds
        // int.TryParse(string, out int); TryParse overloads with more parameters are not matched.
        tryParse = t.GetMethod(
            "TryParse"
        , System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static
        , null
        , new System.Type[] { testType, t.MakeByRefType() }
        , new[] { new System.Reflection.ParameterModifier(2) }
        );
    }

    public void Read(String str)
    {
        ary.Clear();
        if (String.IsNullOrEmpty(str))
        {
            return;
        }

        // Reading splits on the separator's first character only, while Write joins with the full
        // separator string.
        var strings = str.Split(separator[0]);

        foreach (var item in strings)
        {
            // Empty pieces become default(T), so "1,,3" read as int gives [1, 0, 3]; a piece that
            // TryParse rejects also gives 0.
            var temp = getDataFromDBField(item);
            ary.Add(temp);
        }

        return;
    }

    public String Write()
    {
        // An empty list writes "", which Read turns back into an empty list.
        if (ary.Count <= 0)
        {
            return "";
        }

        var r = String.Join(separator, ary.ToArray());
        return r;
    }

    public String DebugStr
    {
        get
        {
            // For an empty list this logs "{  }" and still returns "{  }".
            if (ary.Count <= 0)
            {
                Debug.Log("{  }");
            }

            var i = String.Join(", ", ary.ToArray());
            var r = "{ " + i + " }";
            return r;
        }
    }


    private T getDataFromDBField(String obj, T defaultValue = default(T))
    {
        if (string.IsNullOrEmpty(obj))
        {
            return defaultValue;
        }

        if (tryParse != null)
        {
            Type type = t;
            // The second slot holds the out argument; after Invoke it contains the parsed value.
            var objects = new object[] { obj, Activator.CreateInstance(type) };
            var r = (bool)tryParse.Invoke(null, objects);

            if (r)
            {
                T t = (T)objects[1];
                return t;
            }
            else
            {
                return defaultValue;
            }
        }
        else
        {
            // Without TryParse, as for string, the piece is converted by Convert.ChangeType, which
            // throws if the conversion is not supported.
            var ret = (T)Convert.ChangeType(obj, typeof(T));
            return ret;
        }
    }
}


public class XStrAry
{
    const String k_default_separator = ",";

    static public List<T> Read<T>(String str, String separator = k_default_separator)
    {
        var ary = new XStrAry<T>(separator);
        ary.Read(str);
        return ary.ary;
    }

    static public List<String> Read(String str, String separator = k_default_separator)
    {
        return Read<String>(str, separator);
    }

    static public String Write<T>(List<T> ary, String separator = k_default_separator)
    {
        var xSA = new XStrAry<T>(separator) { ary = ary };
        return xSA.Write();
    }
}


public class XStrAryAry
{
    const String k_default_separator = ",";
    const String k_default_separator_big = "|";

    String separator = k_default_separator;
    String separator_big = k_default_separator_big;
    public List<List<String>> aryary = new List<List<String>>();

    public XStrAryAry(String separator = k_default_separator, String separator_big = k_default_separator_big)
    {
        if (!string.IsNullOrEmpty(separator))
        {
            this.separator = separator;
        }

        if (!string.IsNullOrEmpty(separator_big))
        {
            this.separator_big = separator_big;
        }
    }


    public void Read(String str)
    {
        aryary.Clear();
        // Newlines are dropped before splitting; each big-separator piece is then split by the
        // small separator, e.g. "a,b|c" gives [[a, b], [c]].
        str = str.Replace("\n", "");
        var strings = XStrAry.Read(str, separator_big);

        for (int i = 0; i < strings.Count; i++)
        {
            // An empty outer piece arrives here as null (the default string), so "a||b" gives
            // [[a], [], [b]].
            List<String> list = XStrAry.Read(strings[i], separator);
            aryary.Add(list);
        }

        return;
    }

    public String Write()
    {
        if (aryary.Count <= 0)
        {
            return "";
        }

        var ss = new List<String>();

        for (int i = 0; i < aryary.Count; i++)
        {
            var r = String.Join(separator, aryary[i].ToArray());
            ss.Add(r);
        }

        var ret = String.Join(separator_big, ss.ToArray());
        return ret;
    }

    public String DebugStr
    {
        get
        {
            if (aryary.Count <= 0)
            {
                Debug.Log("{  }");
            }

            var aryarys = new List<String>();
            foreach (var ary in aryary)
            {
                aryarys.Add(String.Join(", ", ary.ToArray()));
            }

            var i = String.Join("| ", aryarys.ToArray());
            var r = "{ " + i + " }";
            return r;
        }
    }

    static public List<List<String>> Read(String str, String separator = k_default_separator, String separator_big = k_default_separator_big)
    {
        var ary = new XStrAryAry(separator, separator_big);
        ary.Read(str);
        return ary.aryary;
    }

    static public String Write(List<List<String>> aryary,
        String separator = k_default_separator, String separator_big = k_default_separator_big)
    {
        var xSAA = new XStrAryAry(separator, separator_big) { aryary = aryary };
        return xSAA.Write();
    }
}



public class XStrDict<T, U>
{
    const String k_default_separator = ",";
    const String k_default_separator_big = "|";

    String separator = k_default_separator;
    String separator_big = k_default_separator_big;

    public Dictionary<T, U> dict = new Dictionary<T, U>();

    public XStrDict(String separator = k_default_separator, String separator_big = k_default_separator_big)
    {
        if (!string.IsNullOrEmpty(separator))
        {
            this.separator = separator;
        }

        if (!string.IsNullOrEmpty(separator_big))
        {
            this.separator_big = separator_big;
        }
    }

    public void Read(String str)
    {
        dict.Clear();
        // "k1,v1|k2,v2" splits into pairs; a piece that does not split into exactly two parts,
        // such as "k3" or "a,b,c", is dropped.
        var strings = str.Split(separator_big[0]);

        List<String> keys = new List<string>();
        List<String> values = new List<string>();
        for (int i = 0; i < strings.Length; i++)
        {
            String s = strings[i];
            var ss = s.Split(separator[0]);
            if (ss.Length == 2)
            {
                keys.Add(ss[0]);
                values.Add(ss[1]);
            }
        }

        // The kept keys and values are rejoined into two lists and parsed by ReadKv, so both
        // halves get the same TryParse handling.
        var strKeys = String.Join(separator, keys.ToArray());
        var strValues = String.Join(separator, values.ToArray());
        ReadKv(strKeys, strValues);

        return;
    }

    public void ReadKv(String str)
    {
        dict.Clear();
        // Expects "keys|values" with exactly one big separator, e.g. "1,2|a,b"; any other count
        // leaves the dictionary empty.
        var returnStrings = str.Split(separator_big[0]);
        if (returnStrings.Length != 2)
        {
            return;
        }

        ReadKv(returnStrings[0], returnStrings[1]);
        return;
    }

    public void ReadKv(String strKey, String strValue)
    {
        dict.Clear();
        if (string.IsNullOrEmpty(strKey) || string.IsNullOrEmpty(strValue))
        {
            return;
        }

        var headAry = new XStrAry<T>(separator);
        var bodyAry = new XStrAry<U>(separator);
        headAry.Read(strKey);
        bodyAry.Read(strValue);

        // Mismatched counts leave the dictionary empty instead of pairing only some of the
        // entries.
        if (headAry.ary.Count != bodyAry.ary.Count){
            return;
        }

        for (int i = 0; i < headAry.ary.Count; i++)
        {
            T t = headAry.ary[i];
            U u = bodyAry.ary[i];
            // With T = int and U = string, "1,2" and "a,b" give {1: a, 2: b}; a repeated key makes
            // Dictionary.Add throw.
            dict.Add(t, u);
        }

        return;
    }


    public String Write()
    {
        if (dict.Count <= 0)
        {
            return "";
        }

        var ss = new List<String>();
        foreach (var item in dict)
        {
            // Each key and value is written through its string conversion, one pair per
            // big-separator piece.
            ss.Add(item.Key + separator + item.Value);
        }

        var ret = String.Join(separator_big, ss.ToArray());

        return ret;
    }

    public String WriteKv()
    {
        if (dict.Count <= 0)
        {
            // An empty dictionary writes just the big separator, e.g. "|", which ReadKv(string)
            // splits into two empty halves and reads back as an empty dictionary.
            return separator_big;
        }


        var headAry = new XStrAry<T>(separator);
        var bodyAry = new XStrAry<U>(separator);

        headAry.ary.AddRange(dict.Keys);
        bodyAry.ary.AddRange(dict.Values);

        var strHead = headAry.Write();
        var strBody = bodyAry.Write();

        var ret = strHead + separator_big + strBody;
        return ret;
    }


    public String DebugStr
    {
        get
        {
            if (dict.Count <= 0)
            {
                Debug.Log("{  }");
            }

            var strs = new List<String>();
            foreach (var item in dict)
            {
                strs.Add(item.Key + ", " + item.Value);
            }

            var i = String.Join("| ", strs.ToArray());
            var r = "{ " + i + " }";
            return r;
        }
    }

}


public class XStrDict
{
    const String k_default_separator = ",";
    const String k_default_separator_big = "|";

    static public Dictionary<T, U> Read<T, U>(String str, String separator = k_default_separator, String separator_big = k_default_separator_big)
    {
        var xsd = new XStrDict<T, U>(separator, separator_big);
        xsd.Read(str);
        return xsd.dict;
    }

    static public Dictionary<T, U> ReadKv<T, U>(String strKey, String strValue, String separator = k_default_separator)
    {
        // Only the small separator is passed; the big separator keeps its default, since ReadKv
        // with two strings does not use it.
        var xsd = new XStrDict<T, U>(separator);
        xsd.ReadKv(strKey, strValue);
        return xsd.dict;
    }

    static public String Write<T, U>(Dictionary<T, U> dict,
        String separator = k_default_separator, String separator_big = k_default_separator_big)
    {
        var xsd = new XStrDict<T, U>(separator, separator_big) { dict = dict };
        return xsd.Write();
    }

    static public String WriteKv<T, U>(Dictionary<T, U> dict,
    String separator = k_default_separator, String separator_big = k_default_separator_big)
    {
        var xsd = new XStrDict<T, U>(separator, separator_big) { dict = dict };
        return xsd.WriteKv();
    }
}
