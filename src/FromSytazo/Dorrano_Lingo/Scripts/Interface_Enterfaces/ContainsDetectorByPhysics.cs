/*
 * Counts trigger colliders whose tag matches one of the configured TypeTags names and passes that
 * count to ContainsDetector once per physics step.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
public class ContainsDetectorByPhysics : ContainsDetector
{

    List<GameObject> objectsInGizmo = new List<GameObject>();

    [SerializeField]
    TypeTags[] tags = new TypeTags[0];

    string[] tagsString = new string[0];

    private void Awake()
    {
           tagsString = tags.Select<TypeTags, string>(a => a.ToString()).ToArray();
    }

    private void FixedUpdate()
    {
        ClearNull();
        CountContainsObjects = objectsInGizmo.Count;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (tagsString.Contains(other.tag))
            objectsInGizmo.Add(other.gameObject);
    }

    private void OnTriggerExit(Collider other)
    {
        if (tagsString.Contains(other.tag))
            objectsInGizmo.Remove(other.gameObject);
    }

    void ClearNull()
    {
        // Entries for destroyed objects compare equal to null under Unity's equality and are
        // pruned here before counting. An object with two matching colliders is added twice, so it
        // counts twice.
        while (objectsInGizmo.Any(a => a == null))
        {
            objectsInGizmo.Remove(objectsInGizmo.First(a => a == null));
        }
    }
}
