// Stand-in for the Unity engine: SpriteAtlas (no art: a sprite asked for is a blank sprite of that name).
using System;
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();

        public bool isVariant
        {
            get { return false; }
        }

        public string tag
        {
            get { return name; }
        }

        public int spriteCount
        {
            get { return m_Sprites.Count; }
        }

        // The same name always gives the same sprite; Unity names it "<name>(Clone)".
        public Sprite GetSprite(string name)
        {
            if (name == null)
            {
                return null;
            }
            Sprite s;
            if (!m_Sprites.TryGetValue(name, out s))
            {
                s = Sprite.Blank(name);
                m_Sprites[name] = s;
            }
            return s;
        }

        public int GetSprites(Sprite[] sprites)
        {
            int i = 0;
            foreach (Sprite s in m_Sprites.Values)
            {
                if (i >= sprites.Length)
                {
                    break;
                }
                sprites[i++] = s;
            }
            return i;
        }

        public int GetSprites(Sprite[] sprites, string name)
        {
            if (sprites.Length == 0)
            {
                return 0;
            }
            sprites[0] = GetSprite(name);
            return 1;
        }

        public bool CanBindTo(Sprite sprite)
        {
            return true;
        }
    }

#pragma warning disable CS0067
    // Atlases here are never late-bound, so these never fire.
    public static class SpriteAtlasManager
    {
        public static event Action<string, Action<SpriteAtlas>> atlasRequested;

        public static event Action<SpriteAtlas> atlasRegistered;
    }
#pragma warning restore CS0067
}
