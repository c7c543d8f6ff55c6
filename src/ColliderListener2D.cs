/*
 * Relays 2D collision and trigger messages on its GameObject to public delegate fields, so other
 * code can subscribe without its own MonoBehaviour. Listen returns the listener already on a
 * collider's object, or adds one if there is none. Enter events also pass a contact point from one
 * of the two getContact overloads.
 */
using UnityEngine;
using System;

public class ColliderListener2D : MonoBehaviour
{
    public System.Action<Collider2D, Vector2> MyCollisionEnter2D;
    public System.Action<Collider2D> MyCollisionExit2D;
    public System.Action<Collider2D, Vector2> MyTriggerEnter2D;
    public System.Action<Collider2D> MyTriggerStay2D;
    public System.Action<Collider2D> MyTriggerExit2D;

    [HideInInspector]
    public Collider2D MyCollider2D;

    // Use this for initialization
    void Awake()
    {
        MyCollider2D = GetComponent<Collider2D>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        MyCollisionEnter2D?.Invoke(collision.collider, getContact(collision));
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        MyCollisionExit2D?.Invoke(collision.collider);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        MyTriggerEnter2D?.Invoke(collider, getContact(collider));
    }

    private void OnTriggerStay2D(Collider2D collider)
    {
        MyTriggerStay2D?.Invoke(collider);
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        MyTriggerExit2D?.Invoke(collider);
    }

    public Vector2 getContact(Collision2D collision)
    {
        // With no contact points the result is Vector2.negativeInfinity, which subscribers can
        // test for in place of a real point.
        if(collision.contacts.Length == 0)
        {
            return Vector2.negativeInfinity;
        }
        return collision.contacts[0].point;
    }

    public Vector2 getContact(Collider2D collider)
    {
        // Triggers carry no contacts, so the point is the spot on the other collider's bounding
        // box nearest this object. For example, this object at (0,0) and bounds spanning x 2..4, y
        // -1..1 give (2,0).
        return collider.bounds.ClosestPoint( transform.position);
    }

    public static ColliderListener2D Listen(Collider2D collider)
    {
        var cListener = collider.GetComponent<ColliderListener2D>();
        if (cListener == null)
        {
            cListener = collider.gameObject.AddComponent<ColliderListener2D>();
        }

        return cListener;
    }
}
