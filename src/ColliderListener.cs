/*
 * Relays Unity collision and trigger messages on this object to assignable Action fields, so other
 * code can react without writing its own MonoBehaviour. Listen reuses the listener already on a
 * collider or adds a new one. Enter events also pass a contact point, while stay and exit events
 * pass only the other collider.
 */
using System;
using UnityEngine;

public class ColliderListener : MonoBehaviour
{
    [HideInInspector]
    public Collider MyCollider;

    private void Awake()
    {
        MyCollider = GetComponent<Collider>();
    }


    // Use this for initialization  
    void Start()
    {

    }
    // Update is called once per frame  
    void Update()
    {

    }
    public Action<Collider, Vector3> MyCollisionEnter = null;

    public Action<Collider> MyCollisionExit = null;

    public Action<Collider, Vector3> MyTriggerEnter = null;

    public Action<Collider> MyTriggerStay = null;

    public Action<Collider> MyTriggerExit = null;

    void OnCollisionEnter(Collision collision)
    {
        MyCollisionEnter?.Invoke(collision.collider, getContact(collision));
    }

    void OnCollisionExit(Collision collision)
    {
        MyCollisionExit?.Invoke(collision.collider);
    }


    void OnTriggerEnter(Collider collider)
    {
        MyTriggerEnter?.Invoke(collider, getContact(collider));
    }

    void OnTriggerStay(Collider collider)
    {
        MyTriggerStay?.Invoke(collider);
    }

    void OnTriggerExit(Collider collider)
    {
        MyTriggerExit?.Invoke(collider);
    }

    public Vector3 getContact(Collision collision)
    {
        // The contacts array can be empty, so negativeInfinity marks "no point" for handlers.
        if(collision.contacts.Length == 0)
        {
            return Vector3.negativeInfinity;
        }
        return collision.contacts[0].point;
    }

    public Vector3 getContact(Collider collider)
    {
        // Triggers report no contacts, so this uses the point on the other collider's axis-aligned
        // bounds that is nearest to this object's position.
        return collider.bounds.ClosestPoint(transform.position);
    }

    public static ColliderListener Listen(Collider collider)
    {
        var listener = collider.GetComponent<ColliderListener>();
        if (listener == null)
        {
            listener = collider.gameObject.AddComponent<ColliderListener>();
        }
        return listener;
    }
}
