// Stand-in for the Unity engine, which does not run here: the host loads a scene from the code registered
// under its name and runs frames; each frame sends the scripts' messages and takes a plain physics step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<Object> destroyed = new HashSet<Object>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        internal static string activeScene, sceneToLoad;

        public static void Load(string scene, Action build)
        {
            _scenes[scene] = build;
            sceneToLoad = scene;
            LoadScene();
        }

        // One frame with these keys held, left click and mouse movement: Start for new components,
        // FixedUpdate, the physics step, Update, then the destroys and the scene load asked for.
        public static void Step(ICollection<KeyCode> keys, bool leftClick, Vector2 mouse)
        {
            Input.lastKeys = Input.keys;
            Input.keys = keys;
            Input.leftClick = leftClick;
            Input.mouse = mouse;
            Time.time += Time.deltaTime;
            foreach (Component component in Components().Where(c => !c.started))
            {
                component.started = true;
                GameObject.Send(component, "Start", null);
            }

            Send("FixedUpdate");
            Physics.Step();
            Send("Update");
            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            LoadScene();
        }

        internal static Component[] Components() => objects.SelectMany(o => o.components).ToArray();

        private static void Send(string methodName)
        {
            foreach (Component component in Components())
            {
                GameObject.Send(component, methodName, null);
            }
        }

        private static void LoadScene()
        {
            if (sceneToLoad != null)
            {
                objects.Clear();
                activeScene = sceneToLoad;
                sceneToLoad = null;
                _scenes[activeScene]();
            }
        }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity => new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => Cast(ray, 0f, maxDistance, layerMask);

        // The sphere's centre is cast against each box widened by the radius.
        public static bool SphereCast(Ray ray, float radius, float maxDistance, int layerMask) =>
            Cast(ray, radius, maxDistance, layerMask).Length > 0;

        private static RaycastHit[] Cast(Ray ray, float radius, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 widen = new Vector3(radius, radius, radius);
            foreach (BoxCollider box in Engine.Components().OfType<BoxCollider>().Where(b => (layerMask & (1 << b.gameObject.layer)) != 0))
            {
                Vector3 min = box.min - widen, max = box.max + widen;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int axis = 0;
                bool outside = false;
                for (int i = 0; i < 3; i++)
                {
                    float origin = ray.origin[i], direction = ray.direction[i];
                    if (direction == 0f)
                    {
                        outside |= origin < min[i] || origin > max[i];
                        continue;
                    }

                    float toMin = (min[i] - origin) / direction, toMax = (max[i] - origin) / direction;
                    if (Math.Min(toMin, toMax) > near)
                    {
                        near = Math.Min(toMin, toMax);
                        axis = i;
                    }

                    far = Math.Min(far, Math.Max(toMin, toMax));
                }

                // near < 0 is a ray that starts inside the box, which does not hit it.
                if (!outside && near >= 0f && near <= far && near <= maxDistance)
                {
                    hits.Add(new RaycastHit
                    {
                        point = ray.origin + ray.direction * near,
                        normal = Axis(axis, -Math.Sign(ray.direction[axis])),
                        distance = near,
                        collider = box
                    });
                }
            }

            return hits.ToArray();
        }

        // Moves each rigidbody by its velocity and pushes it out of solid boxes along the shallowest axis,
        // dropping the velocity into that face; a trigger it starts to overlap gets OnTriggerEnter, as it does.
        internal static void Step()
        {
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody body in Engine.Components().OfType<Rigidbody>())
            {
                body.transform.position += body.velocity * Time.deltaTime;
                BoxCollider own = body.GetComponent<BoxCollider>();
                foreach (BoxCollider box in Engine.Components().OfType<BoxCollider>().Where(b => own != null && b.gameObject != body.gameObject))
                {
                    bool overlaps = true;
                    float push = float.PositiveInfinity;
                    int axis = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        float up = box.max[i] - own.min[i], down = own.max[i] - box.min[i];
                        overlaps &= up > 0f && down > 0f;
                        if (Math.Min(up, down) < Math.Abs(push))
                        {
                            push = up < down ? up : -down;
                            axis = i;
                        }
                    }

                    if (!overlaps)
                    {
                        continue;
                    }

                    if (box.isTrigger)
                    {
                        if (touching.Add((own, box)) && !_touching.Contains((own, box)))
                        {
                            box.gameObject.SendMessage("OnTriggerEnter", own);
                            body.gameObject.SendMessage("OnTriggerEnter", box);
                        }

                        continue;
                    }

                    body.transform.position += Axis(axis, push);
                    if (body.velocity[axis] * push < 0f)
                    {
                        body.velocity -= Axis(axis, body.velocity[axis]);
                    }
                }
            }

            _touching = touching;
        }

        private static Vector3 Axis(int i, float length) => new Vector3(i == 0 ? length : 0f, i == 1 ? length : 0f, i == 2 ? length : 0f);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        // Takes effect at the end of the frame: every object goes and the scene's code builds it again.
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
