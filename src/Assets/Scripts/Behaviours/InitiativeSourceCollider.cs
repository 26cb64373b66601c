/*
 * Fires both events of the base when a collision or trigger contact involves an object whose tag
 * equals the name of the targetTag enum value. The parameterless event goes out first, then the
 * one carrying the touching object.
 */
using UnityEngine;

public class InitiativeSourceCollider : InitiativeSourceBase
{
    [SerializeField] TypeTags targetTag;
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == targetTag.ToString())
            CallEventAction();

        if (collision.gameObject.tag == targetTag.ToString())
            CallEventActionObject(collision.gameObject);
    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == targetTag.ToString())
            CallEventAction();

        if (other.tag == targetTag.ToString())
            CallEventActionObject(other.gameObject);
    }
}
