// Stand-in for the Unity engine: SpriteAtlas (no art: a sprite asked for is a blank sprite of that name).
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();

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
    }
}
