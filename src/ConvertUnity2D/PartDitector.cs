/*
 * Each LateUpdate, in the editor too because of ExecuteInEditMode, copies the inspector values
 * onto the object: localEulerAngles onto the transform and orderInLayer onto the SpriteRenderer's
 * sortingOrder. Each write happens only when the current value differs.
 */
using UnityEngine;

namespace ConvertUnity2D
{
    [ExecuteInEditMode]
    public class PartDitector : MonoBehaviour
    {
        private SpriteRenderer spriteRenderer;
        public float orderInLayer;
        public Vector3 localEulerAngles;

        void Start()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        void LateUpdate()
        {
            SetLocalEulerAngles();
            SetOrderInLayer();
        }

        void SetLocalEulerAngles()
        {
            if (transform.localEulerAngles.GetHashCode() != localEulerAngles.GetHashCode())
            {
                transform.localEulerAngles = localEulerAngles;
            }
        }

        void SetOrderInLayer()
        {
            if (spriteRenderer == null)
            {
                return;
            }
            // The cast truncates toward zero, so an orderInLayer of 2.7 gives a sortingOrder of 2.
            if ((int)orderInLayer != spriteRenderer.sortingOrder)
            {
                spriteRenderer.sortingOrder = (int)orderInLayer;
            }
        }
    }
}
