/*
 * Lazily created singleton that holds the command history list and persists it through an
 * XPlayerLoaderBase under the key "histroy_list". Load must run before Save or any private helper,
 * because only Load creates the loader they all share.
 */
using System.Collections;
using System.Collections.Generic;

public class GMCmdSave
{
    private static GMCmdSave Instance;
    public static GMCmdSave instance
    {
        get
        {
            if (Instance == null)
            {
                Instance = new GMCmdSave();
            }
            return Instance;
        }

    }

    /// <summary>
    /// Passed to the loader in Load.
    /// </summary>
    private string k_cur_version = "0.1";
    public List<string> histroy_list = new List<string>();

    private XPlayerLoaderBase tmpLoader;
    public void Load()
    {
        tmpLoader = new XPlayerLoaderBase(k_cur_version);
        // Replaces the list object, so entries added before Load are dropped.
        histroy_list = tmpLoader.GetList<string>("histroy_list");
    }

    public void Save()
    {
        tmpLoader.SetList<string>("histroy_list", histroy_list);
    }

    private ArrayList GetArray(string name)
    {
        return tmpLoader.GetArray(name);
    }

    private void SetArray(string name, ArrayList v)
    {
        tmpLoader.SetArray(name, v);
    }

    private ArrayList MakeArray(params object[] v)
    {
        return tmpLoader.MakeArray(v);
    }

    private List<T> GetList<T>(string name)
    {
        return tmpLoader.GetList<T>(name);
    }

    private void SetList<T>(string name, List<T> l)
    {
        tmpLoader.SetList<T>(name, l);
    }

}
