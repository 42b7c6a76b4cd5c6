// Stand-in for Unity's Texture, Texture2D, Sprite, Font and Resources (engine not available here): the
// assets are blank; Resources gives a new blank object of the asked type named after the path (a
// GameObject is kept under the inactive prefab holder).
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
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
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Font : Object
    {
    }

    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (systemTypeInstance == typeof(GameObject))
            {
                var prefab = new GameObject(name);
                prefab.transform.SetParent(Engine.PrefabHolder.transform, false);
                return prefab;
            }
            var asset = (Object)Activator.CreateInstance(systemTypeInstance);
            asset.name = name;
            return asset;
        }

        public static Object GetBuiltinResource(Type type, string path)
        {
            return Load(path, type);
        }
    }
}
