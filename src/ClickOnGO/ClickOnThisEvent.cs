/*
 * Each frame, a right mouse click casts a ray from the main camera through the cursor and checks
 * whether the first collider hit belongs to this object.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace ClickOnGO {
    public class ClickOnThisEvent : NetworkBehaviour {
        private void OnMouseDown() {
        }

        // Update is called once per frame
        private void Update() {
            if (Input.GetMouseButtonDown(1)) {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out RaycastHit hit)) {
                    if (hit.collider.gameObject == this.gameObject) {
                    }
                }
            }
        }
    }
}
