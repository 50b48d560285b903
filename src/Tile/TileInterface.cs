using UnityEngine;

namespace Tile
{
    /// <summary>
    /// Base of the map tiles. InitPrefab readies the tile's model for the map or for play and hands it
    /// the shared material.
    /// </summary>
    public class TileInterface : MonoBehaviour
    {
        [HideInInspector]
        public bool _isWorldMap;

        public void Init()
        {
            InitValue();
        }

        public void InitValue()
        {
            _isWorldMap = false;
        }

        public virtual GameObject InitPrefab(bool isWorldMap = false, Material _material = null)
        {
            _isWorldMap = isWorldMap;
            if (_material != null)
            {
                foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
                    renderer.sharedMaterial = _material;
            }
            return gameObject;
        }
    }
}
