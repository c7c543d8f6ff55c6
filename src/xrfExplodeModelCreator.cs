/*
 * Keeps a name-keyed set of inactive template objects under one persistent holder and hands out
 * clones of them. The instance property finds an existing holder or creates one, marks it to
 * survive scene loads, and moves it to (10000, 10000, 10000).
 */
using System.Collections.Generic;
using UnityEngine;
public class xrfExplodeModelCreator : MonoBehaviour
{
    Dictionary<string, GameObject> modelDict = new Dictionary<string, GameObject>();

    private static xrfExplodeModelCreator s_Instance;
    public static xrfExplodeModelCreator instance
    {
        get
        {
            if (s_Instance != null)
                return s_Instance;
            s_Instance = GameObject.FindObjectOfType<xrfExplodeModelCreator>();
            if (s_Instance == null)
            {
                GameObject go = new GameObject("XRFExplodeModelCreator");
                s_Instance = go.AddComponent<xrfExplodeModelCreator>();
            }
            s_Instance.Init();
            return s_Instance;
        }
    }

    void Init()
    {
        DontDestroyOnLoad(this.gameObject);
        this.transform.position = new UnityEngine.Vector3(1000 * 10, 1000 * 10, 1000 * 10);
    }

    void Start()
    {
    }

    void Update()
    {

    }

    public void AddModel(string name, GameObject model)
    {
        // The first model registered under a name is kept; later ones and null are ignored and
        // left untouched.
        if (modelDict.ContainsKey(name))
            return;
        if (model == null)
            return;
        model.name = name + "_clone";
        modelDict.Add(name, model);
        model.transform.SetParent(transform);
        model.SetActive(false);
    }

    public GameObject GetModel(string name)
    {
        if (!modelDict.ContainsKey(name))
            return null;
        // Callers get a clone made by XTools.Clone, never the stored template; unknown names
        // return null.
        return XTools.Clone(modelDict[name]);
    }

    public void Clear()
    {
        foreach(var pair in modelDict)
        {
            if(null != pair.Value)
                GameObject.Destroy(pair.Value);
        }
        modelDict.Clear();
    }
}
