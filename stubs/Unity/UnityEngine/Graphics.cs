// Stand-in for the Unity engine (UnityEngine.Sprite, Texture, Material, Mesh and the renderers): plain holders of
// the art the game hands around; nothing is drawn. Missing art is a blank placeholder.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite();
        }
    }

    public class Material : Object
    {
        Dictionary<string, float> _Floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            _Floats[name] = value;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            triangles = new int[0];
        }

        // Nothing is lit or culled here, so normals and bounds have nothing to follow.
        public void RecalculateNormals()
        {
        }

        public void RecalculateBounds()
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        Material _Material;
        public bool receiveShadows = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;

        public Material material
        {
            get
            {
                if (_Material == null)
                {
                    _Material = new Material();
                }
                return _Material;
            }
            set { _Material = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }
}
