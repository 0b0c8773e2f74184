// Unity engine stand-in: SpriteAtlas; the host adds sprites, an unknown name gives a blank sprite of that name.
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public void Add(Sprite sprite) => sprites[sprite.name] = sprite;

        public Sprite GetSprite(string name)
        {
            if (!sprites.TryGetValue(name, out Sprite s)) sprites[name] = s = new Sprite { name = name };
            return s;
        }
    }
}
