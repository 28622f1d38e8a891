// Stand-in for Unity's UnityEngine.Camera and RectTransformUtility: a plain pinhole (or orthographic)
// projection between world and screen points over Screen.width x Screen.height.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;

        /// <summary>
        /// The whole screen is always the pixel rect here, while Unity's pixelWidth, pixelHeight
        /// and aspect follow the camera's viewport rect.
        /// </summary>
        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        // Half extents of the view at distance 1 (perspective) or in world units (orthographic).
        private Vector2 HalfView()
        {
            if (orthographic) return new Vector2(orthographicSize * aspect, orthographicSize);
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 p = Quaternion.Inverse(t.rotation) * (position - t.position);
            Vector2 half = HalfView();
            float nx, ny;
            if (orthographic)
            {
                nx = p.x / half.x;
                ny = p.y / half.y;
            }
            else
            {
                float z = p.z != 0f ? p.z : 1e-6f;
                nx = p.x / (half.x * z);
                ny = p.y / (half.y * z);
            }
            return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfView();
            float nx = position.x / pixelWidth * 2f - 1f;
            float ny = position.y / pixelHeight * 2f - 1f;
            Vector3 local = orthographic
                ? new Vector3(nx * half.x, ny * half.y, position.z)
                : new Vector3(nx * half.x * position.z, ny * half.y * position.z, position.z);
            Transform t = transform;
            return t.position + t.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            if (orthographic)
            {
                Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
                return new Ray(origin, transform.forward);
            }
            // The perspective ray starts at the camera's position, not on the near clip plane as
            // in Unity; its direction goes through the same screen point.
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }
    }

    public sealed class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            return cam.WorldToScreenPoint(worldPoint);
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Ray ray = cam == null
                ? new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward)
                : cam.ScreenPointToRay(screenPoint);
            Vector3 normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(ray.direction, normal);
            if (Math.Abs(denom) < 1e-6f) return false;
            float distance = Vector3.Dot(rect.position - ray.origin, normal) / denom;
            if (distance < 0f) return false;
            worldPoint = ray.GetPoint(distance);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
