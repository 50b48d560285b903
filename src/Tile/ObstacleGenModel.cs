using UnityEngine;

namespace Tile
{
    /// <summary>
    /// Obstacle model of a level; InitPrefab hands it the shared material.
    /// </summary>
    public class ObstacleGenModel : MonoBehaviour
    {
        public void InitPrefab(Material _material)
        {
            foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
                renderer.sharedMaterial = _material;
        }
    }
}
