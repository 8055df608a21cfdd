/*
 * Gives subclasses mouse hooks on a 3D object: each frame Update casts a ray from the main camera
 * through the cursor, and when the nearest collider hit belongs to this exact transform it calls
 * OnHover and then dispatches button events. Subclasses overriding Update must call base.Update or
 * no handler fires.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

    public class ClickableObject : MonoBehaviour
    {
        public virtual void Update()
        {
            RaycastHit hitRay;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hitRay, Mathf.Infinity))
            {
                if (hitRay.collider.transform == transform)
                {
                    OnHover();
                    ClickFunctions();
                }
            }
        }
        public void ClickFunctions()
        {
            // Several handlers can fire in one frame, such as OnLeftClick and OnLeftClickHold on
            // the press frame.
            if (Input.GetMouseButtonDown(0)) { OnLeftClick(); }
            if (Input.GetMouseButton(0)) { OnLeftClickHold(); }
            if (Input.GetMouseButtonUp(0)) { OnLeftClickRelease(); }
            if (Input.GetMouseButtonDown(1)) { OnRightClick(); }
            if (Input.GetMouseButton(1)) { OnRightClickHold(); }
            if (Input.GetMouseButtonUp(1)) { OnRightClickRelease(); }
        }
        public virtual void OnHover() { }
        public virtual void OnLeftClick() { }
        public virtual void OnLeftClickHold() { }
        public virtual void OnLeftClickRelease() { }
        public virtual void OnRightClick() { }
        public virtual void OnRightClickHold() { }
        public virtual void OnRightClickRelease() { }


    }
