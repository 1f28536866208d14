/*
 * Resizes a child sliced-sprite background to fit a label. It pads by CustomPadding when any side
 * is non-zero and otherwise by the sprite's border, and with a top-left pivot it fits the object's
 * box collider to the same size. An instance with IsEnable off deactivates itself on enable.
 */
using UnityEngine;
using System.Reflection;

[ExecuteInEditMode]
[Obfuscation(Exclude = true)]
public class UILabelBackground : MonoBehaviour {
    [SerializeField]
    public RectOffset CustomPadding;
    [SerializeField]
    public bool MinusX;
    public bool IsEnable = true;

    void OnEnable() {
        if (!IsEnable)
            gameObject.SetActive(false);
    }

    public void OptimizeSize(Vector3 labelSize) {
        UISlicedSprite bg = gameObject.GetComponentInChildren<UISlicedSprite>();
        if (bg == null)
            return;

        float width = 0, height = 0;
        if (CustomPadding != null && (CustomPadding.left != 0 || CustomPadding.right != 0 || CustomPadding.top != 0 || CustomPadding.bottom != 0)) {
            width = CustomPadding.left + CustomPadding.right + labelSize.x;
            height = CustomPadding.top + CustomPadding.bottom + labelSize.y;

            Vector3 vect = bg.transform.parent.localPosition;
            // Offsetting by half the padding difference keeps the label centered: with left 10 and
            // right 4, the width is the label plus 14 and the x offset is 3.
            vect.x = (CustomPadding.left - CustomPadding.right) * 0.5f;
            vect.y = (CustomPadding.top - CustomPadding.bottom) * 0.5f;
            bg.transform.localPosition = vect;
        } else {
            width = bg.border.x + bg.border.z + labelSize.x;
            height = bg.border.y + bg.border.w + labelSize.y;
        }

        if (MinusX) {
            // A negative x scale mirrors the background horizontally.
            width *= -1;
        }

        bg.transform.localScale = new Vector3(width, height, bg.transform.localScale.z);

        //Check collider
        if (bg.pivot == UIWidget.Pivot.TopLeft) {
            BoxCollider collider = (BoxCollider)gameObject.collider;
            Vector3 vect = collider.center;
            // With a top-left pivot the sprite extends downward, so the collider's center sits
            // half the height below the origin.
            vect.y = -height * 0.5f;
            collider.center = vect;
            collider.size = new Vector3(width, height, 0);
            collider.isTrigger = false;
        }
    }
}
