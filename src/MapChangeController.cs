/*
 * Exposes one public integer field and has no behaviour of its own.
 */
using UnityEngine;

public class MapChangeController : MonoBehaviour
{
    public int instanceing;

}
