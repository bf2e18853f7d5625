using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// A null target leaves the object where it is.
    /// </summary>
    public class FollowTarget2D : MonoBehaviour
    {
        // The target object to follow
        public Transform target;
        // Offset between object and target
        public Vector3 offset = new Vector3(0, 7.5F, 0);

        // Update is called once per frame
        private void Update()
        {
            if (target == null)
            {
                return;
            }
            // Update object position
            transform.SetPosition2D(target.position + offset);

        }
    }
}
