using UnityEngine;

public class XRotSelf : MonoBehaviour
{
    public float speed;
    public Vector3 axis;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Euler rotation of speed degrees per second about axis, so axis length scales the spin.
        transform.Rotate(axis * speed * Time.deltaTime);
    }
}
