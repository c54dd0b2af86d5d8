// Stand-in for UnityEngine.Camera (orthographic only), Ray, and the 3D Physics.Raycast/RaycastHit
// (there are no 3D colliders, so it never hits). Camera.main is the first Camera on an active object.
// Screen -> world: world = camera position + (screen - screen centre) * (2 * orthographicSize / Screen.height).
// orthographicSize defaults to Screen.height / 2 (one world unit per pixel), so a camera placed at
// (Screen.width / 2, Screen.height / 2) makes screen coordinates equal world x,y.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = Screen.height / 2f;

        public static Camera main
        {
            get { return FindObjectOfType<Camera>(); }
        }

        float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float k = UnitsPerPixel;
            return new Vector3((p.x - c.x) / k + Screen.width / 2f, (p.y - c.y) / k + Screen.height / 2f, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Transform transform => null;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            return false;
        }
    }
}
