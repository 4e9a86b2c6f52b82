using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn;              // the object that the raycast will have to send a SetTarget message to
        public float surfaceOffset = 1.5f;          // the distance to offset the object from the hit.


        // Update is called once per frame
        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // Clicks that hit no collider leave the marker where it was.
                if (Physics.Raycast(ray, out hit))
                {
                    // Offsets along the surface normal, so 1.5 lifts the marker 1.5 units off the
                    // hit face.
                    transform.position = hit.point + hit.normal*surfaceOffset;
                    if (setTargetOn != null)
                    {
                        setTargetOn.SendMessage("SetTarget", transform);
                    }
                }
               
  
            }

        }
    }
}
