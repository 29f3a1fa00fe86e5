// Stand-in for Anima2D's SpriteMeshInstance: a skinned sprite whose tint colour is kept.
using UnityEngine;

namespace Anima2D
{
    public class SpriteMeshInstance : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
