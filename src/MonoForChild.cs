using UnityEngine;

/// <summary>
/// Forwards Unity messages to virtual hooks so subclasses override MyAwake and the others instead
/// of the message methods.
/// </summary>
public class MonoForChild : MonoBehaviour
{

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        MyAwake();
    }

    // Use this for initialization

    void Start()
    {
        MyStart();
    }

    // Update is called once per frame
    void Update()
    {
        MyUpdate();
    }

    void OnDestroy()
    {
        MyOnDestroy();
    }

    protected virtual void MyAwake() { }

    protected virtual void MyStart() { }

    protected virtual void MyUpdate() { }

    protected virtual void MyOnDestroy() { }

}
