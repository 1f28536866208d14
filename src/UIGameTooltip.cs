/*
 * Shows or hides a tooltip object. Showing activates the object itself, while hiding deactivates
 * only its children, so the object stays active and its box collider becomes a trigger. DoNotShow
 * turns every call into a hide.
 */
using UnityEngine;
using System.Reflection;


[AddComponentMenu("Game/UI/Game Tooltip")]
[Obfuscation(Exclude = true)]
public class UIGameTooltip : MonoBehaviour {
    public bool DoNotShow;

    private void Start() {
        Check();
    }

    private void OnEnable() {
        Check();
    }

    void Check() {
    }

    void ShowTooltip(bool show) {
        if (DoNotShow)
            show = false;

        if (show) {
            gameObject.SetActive(show);
        } else {
            for (int i = 0; i < gameObject.transform.childCount; i++) {
                gameObject.transform.GetChild(i).gameObject.SetActive(show);
            }
        }

        BoxCollider collider = (BoxCollider)gameObject.collider;
        if (collider != null) {
            collider.isTrigger = !show;
        }
    }
}
