using UnityEngine;

/// <summary>
/// Base of the loading layers: a blocker that survives scene loads until its opener calls Close.
/// flag names the opener, so a layer left open can be traced by its object's name.
/// </summary>
public class XLoadingUiBase : MonoBehaviour
{
    string name_base;
    string flag_ = "";

    public string flag
    {
        get { return flag_; }
        set
        {
            flag_ = value;
            gameObject.name = name_base + "(" + value + ")";
        }
    }

    bool isclose;

    protected virtual void Awake()
    {
        name_base = gameObject.name;
        // A layer often spans a scene load (cut-scene, ToMain), so only Close removes it.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Safe to call more than once, and after the layer is already gone.
    /// </summary>
    public void Close()
    {
        if (isclose || this == null)
        {
            return;
        }
        isclose = true;
        Destroy(gameObject);
    }
}
