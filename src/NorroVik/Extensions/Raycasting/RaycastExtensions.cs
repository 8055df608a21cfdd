using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace NorroVik.Extensions.Raycasting
{
    /// <summary>
    /// Extensions for raycasting in the world and on the UI
    /// </summary>
    public static class RaycastExtensions
    {
        /// <summary>
        /// What type of raycast will be used
        /// </summary>
        public enum RaycastType
        {
            /// <summary>
            /// The center of the screen.
            /// </summary>
            ScreenCenter,
            /// <summary>
            /// From the camera's position along its forward direction
            /// </summary>
            TransformCenter,
        }

        private static Camera mainCam;

        /// <summary>
        /// Camera.main is looked up only while the cached reference is null, including after that
        /// camera is destroyed.
        /// </summary>
        private static Camera MainCam
        {
            get
            {
                if (mainCam == null)
                {
                    mainCam = Camera.main;
                }
                return mainCam;
            }
        }

        /// <summary>
        /// Set once from the screen size when the class is first used, so a later resolution change
        /// is not reflected.
        /// </summary>
        private static Vector3 screenCenter = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

        /// <summary>
        /// Runs the desired Raycasting function
        /// </summary>
        /// <param name="hit"> The object that was hit by the Ray</param>
        /// <param name="type">The type of raycast</param>
        /// <returns></returns>
        public static bool HasHitObject(out RaycastHit hit, RaycastType type)
        {
            switch (type)
            {
                case RaycastType.TransformCenter:
                    // Casts from the camera position along its forward axis, with no distance
                    // limit and all layers.
                    return Physics.Raycast(MainCam.transform.position, MainCam.transform.forward, out hit);
                case RaycastType.ScreenCenter:
                default:
                    // Any value other than TransformCenter falls through to the screen-centre ray.
                    return Physics.Raycast(MainCam.ScreenPointToRay(screenCenter), out hit);
            }
        }

        /// <summary>
        /// Raycasts the UI based on a position, returns a list of all the GameObjects of the UI position hit from topmost to list
        /// </summary>
        /// <param name="position"></param>
        /// <returns>List of gameobjects</returns>
        public static List<RaycastResult> UIRaycast(Vector3 position)
        {
            // Requires an active EventSystem; EventSystem.current being null throws here.
            PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
            List<RaycastResult> raycastResults = new List<RaycastResult>();
            pointerEventData.position = position;
            // RaycastAll fills the list sorted so the topmost element comes first, which
            // UIRayTopmost relies on.
            EventSystem.current.RaycastAll(pointerEventData, raycastResults);
            return raycastResults;
        }


        /// <summary>
        /// Checks if the mouse is over the gameobject specified. Works with UI
        /// </summary>
        /// <param name="position"></param>
        /// <param name="checkObject"></param>
        /// <returns>bool of true or false</returns>
        public static bool UIRayOverObject(Vector3 position, GameObject checkObject)
        {
            List<RaycastResult> ui = UIRaycast(position);

            foreach (RaycastResult raycastResult in ui)
            {
                if (raycastResult.gameObject == checkObject) return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if the mouse is over the gameobject specified. Works with UI
        /// </summary>
        /// <param name="position"></param>
        /// <param name="tag"></param>
        /// <returns>bool of true or false</returns>
        public static bool UIRayOverObject(Vector3 position, string tag)
        {
            List<RaycastResult> ui = UIRaycast(position);

            foreach (RaycastResult raycastResult in ui)
            {
                // Stops at the first hit with the tag, at any depth, not only the topmost.
                if (raycastResult.gameObject.CompareTag(tag)) return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if there is any UI present
        /// </summary>
        /// <param name="position"></param>
        /// <param name="tag">the tag that it checks, can be ignored</param>
        /// <returns>bool of true or false</returns>
        public static bool UIRayAny(Vector3 position, string tag)
        {
            List<RaycastResult> ui = UIRaycast(position);

            foreach (RaycastResult raycastResult in ui)
            {
                if (raycastResult.gameObject.CompareTag(tag)) return true;
            }
            // With no tagged hit, any hit at all counts, so a single UI element alone gives true.
            return ui.Count > 0;
        }

        /// <summary>
        /// Gets the topmost UI element
        /// </summary>
        /// <param name="position"></param>
        /// <returns>The GameObject</returns>
        public static GameObject UIRayTopmost(Vector3 position)
        {
            List<RaycastResult> ui = UIRaycast(position);

            // ui[0] is the topmost hit because of the sorting in RaycastAll.
            if (ui.Count >= 1) return ui[0].gameObject;
            return null;
        }

        /// <summary>
        /// Gets the topmost UI element specified by a certain tag
        /// </summary>
        /// <param name="position"></param>
        /// <param name="buttonTag"></param>
        /// <returns></returns>
        public static GameObject UIRayTopmostOfTag(Vector3 position, string buttonTag)
        {
            GameObject result = UIRayTopmost(position);

            if (result != null)
            {
                // Only the topmost element is checked; a tagged element under another one gives
                // null.
                if (result.CompareTag(buttonTag))
                {
                    return result.gameObject;
                }
            }
            return null;
        }
        /// <summary>
        /// Gets the topmost UI element based of a button tag allows for a blocking tag
        /// </summary>
        /// <param name="position"></param>
        /// <param name="buttonTag">The tag: button</param>
        /// <param name="blockInputTag">The tag: blockInput</param>
        /// <returns>The GameObject</returns>
        public static GameObject UIButtonRay(Vector3 position, string buttonTag, string blockInputTag = null)
        {
            GameObject result = UIRayTopmost(position);

            // Nothing under the position means no button.
            if (result == null) return null;

            // returns null so nothing happens
            if (result.gameObject.CompareTag(blockInputTag)) return null;

            // else if it does contain a button
            if (result.gameObject.CompareTag(buttonTag)) return result.gameObject;
            return null;
        }

    }
}
