/*
 * Applies a sorting layer name and an order in layer to every Renderer on the GameObject, and also
 * runs in edit mode. Awake and OnValidate both feed the serialized values back through the
 * property setters. The setters store each value and push it to the renderers, so inspector edits
 * show without entering play mode.
 */
using UnityEngine;
using UnityEngine.Rendering;
/// <summary>
/// Empty marker attribute used to tag layerName; it holds no data of its own.
/// </summary>
class SortingLayerAttribute : PropertyAttribute
{
}

[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class SortingLayer : MonoBehaviour {
    [SortingLayer] [SerializeField] private string layerName = "SecondLayer";
    [SerializeField] private int orderInLayer = 0;

    void Awake()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    void OnValidate()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }
    
    private Renderer _renderer = null;

    public string LayerName
    {
        get
        {
            return layerName;
        }

        set
        {
            // The value is pushed to every Renderer component on this object, not only the first
            // one found.
            Renderer[] renderers = GetComponents<Renderer>();
            layerName = value;
            foreach (var renderer in renderers) {
                renderer.sortingLayerName = layerName;
            }
        }
    }

    public int OrderInLayer
    {
        set
        {
            Renderer[] renderers = GetComponents<Renderer>();
            orderInLayer = value;
            foreach (var renderer in renderers) {
                renderer.sortingOrder = orderInLayer;
            }
        }

        get
        {
            return orderInLayer;
        }
    }
}
