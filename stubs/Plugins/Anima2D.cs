// Anima2D plug-in stand-in: SpriteMeshInstance (colour only).
using UnityEngine;

namespace Anima2D
{
    public class SpriteMeshInstance : Component
    {
        public Color color = Color.white;
    }
}
