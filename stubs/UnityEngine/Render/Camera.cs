// Stand-in for the Unity engine: Camera, an orthographic view mapping world and screen points.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal static readonly System.Collections.Generic.List<Camera> Cameras = new System.Collections.Generic.List<Camera>();

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main => Cameras.Find(c => c.isActiveAndEnabled && c.CompareTag("MainCamera") && !c.gameObject.IsAsset);

        internal override void Attach(GameObject owner)
        {
            base.Attach(owner);
            Cameras.Add(this);
        }

        internal override void Detach() => Cameras.Remove(this);

        public float orthographicSize { get; set; } = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = transform.InverseTransformPoint(position);
            // Orthographic only: 2 * size / height world units per pixel, so size 5 on 720 rows
            // gives about 0.0139; perspective is not handled.
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            return new Vector3(local.x / unitsPerPixel + Screen.width * 0.5f, local.y / unitsPerPixel + Screen.height * 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            return transform.TransformPoint(new Vector3((position.x - Screen.width * 0.5f) * unitsPerPixel, (position.y - Screen.height * 0.5f) * unitsPerPixel, position.z));
        }
    }
}
