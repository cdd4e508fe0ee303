// Stand-in for the Unity engine (UnityEngine.Camera): an orthographic camera looking down z.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static Camera _Main;

        public Color backgroundColor;
        public float orthographicSize = 5;

        // The active camera object named "Main Camera".
        public static Camera main
        {
            get
            {
                if (IsMain(_Main)) return _Main;
                List<GameObject> all = PlayerLoop._Objects;
                for (int i = 0; i < all.Count; i++)
                {
                    Camera c = all[i].GetComponent<Camera>();
                    if (IsMain(c)) return _Main = c;
                }
                return null;
            }
        }

        /// <summary>
        /// Matched by the name "Main Camera" here; Unity picks an enabled camera tagged MainCamera.
        /// </summary>
        static bool IsMain(Camera c) => c != null && c._Enabled && c.name == "Main Camera" && c.gameObject.activeInHierarchy;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width / 2f) * unit, p.y + (position.y - Screen.height / 2f) * unit, p.z + position.z);
        }
    }
}
