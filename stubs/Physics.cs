// Stand-in for the engine's maths, physics, camera, input, settings and randomness
// (UnityEngine's Vector3, Physics, Camera, Input, PlayerPrefs, Random and their kin).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        internal float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        /// <summary>
        /// All fields here are zero; Unity's identity is (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public class BoxCollider : Component
    {
        public Vector3 center, size;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest hit within maxDistance on an active BoxCollider whose layer is in the mask.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            // Only BoxColliders are tested, as boxes aligned to the axes with rotation and scale
            // ignored, while Unity tests every collider type. A ray starting inside a box hits it
            // at distance 0 here, whereas Unity's Raycast does not detect a collider that contains
            // the origin.
            hit = new RaycastHit();
            float nearest = maxDistance;
            bool found = false;
            foreach (BoxCollider box in Engine.active<BoxCollider>().Where(b => (layerMask & 1 << b.gameObject.layer) != 0))
            {
                Vector3 min = box.transform.position + box.center - box.size * 0.5f, max = min + box.size;
                float near = 0f, far = nearest;
                for (int i = 0; i < 3; i++)
                {
                    if (ray.direction[i] == 0f)
                    {
                        if (ray.origin[i] < min[i] || ray.origin[i] > max[i])
                            far = -1f;
                        continue;
                    }
                    float t1 = (min[i] - ray.origin[i]) / ray.direction[i], t2 = (max[i] - ray.origin[i]) / ray.direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    nearest = near;
                    hit.point = ray.origin + ray.direction * near;
                    found = true;
                }
            }
            return found;
        }
    }

    public static class LayerMask
    {
        // The layers that the project's settings name; the index is the layer.
        static readonly string[] layers = { "Default", "ChessPlane" };

        public static int NameToLayer(string name) => Array.IndexOf(layers, name);
        public static int GetMask(params string[] names) => names.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);
    }

    public class Camera : Component
    {
        /// <summary>
        /// This gives the first active Camera whatever its tag; Unity's Camera.main looks for an
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.active<Camera>().FirstOrDefault();

        // The screen is the board seen straight from above, one screen unit a world unit.
        public Ray ScreenPointToRay(Vector3 point) => new Ray(new Vector3(point.x, transform.position.y, point.y), new Vector3(0f, -1f, 0f));
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool clicked;

        public static bool GetMouseButtonDown(int button) => button == 0 && clicked;

        /// <summary>
        /// The stand-in's own: the mouse goes to a screen point and clicks, seen by the next frame.
        /// </summary>
        public static void Click(Vector3 screenPoint)
        {
            mousePosition = screenPoint;
            clicked = true;
        }
    }

    /// <summary>
    /// Kept as key=value lines in a file in the user's application-data folder.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "chess", "PlayerPrefs.txt");

        static Dictionary<string, int> read() => File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => read().TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = read();
            prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            if (File.Exists(file))
                File.Delete(file);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HideInInspector : Attribute
    {
    }
}
