/*
 * Extension that collects every descendant of a GameObject depth first, leaving out the object
 * itself: A with children B (holding C) and D gives B, C, D.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GetAllChildren
{
    public static List<GameObject> GetAll(this GameObject obj)
    {
        List<GameObject> allChildren = new List<GameObject>();
        GetChildren(obj, ref allChildren);
        return allChildren;
    }
    
    public static void GetChildren(GameObject obj, ref List<GameObject> allChildren)
    {
        // Yields obj's own Transform, since this search checks obj itself first.
        var children = obj.GetComponentInChildren<Transform>();
        if (children.childCount == 0)
            return;
        
        foreach (Transform child in children)
        {
            allChildren.Add(child.gameObject);
            GetChildren(child.gameObject, ref allChildren);
        }
    }
}
