/*
 * Passes isWorldMap true to base InitPrefab regardless of the argument given.
 */
using UnityEngine;

namespace Tile
{
    public class WorldTileFive :TileInterface 
    {
        public override GameObject InitPrefab(bool isWorldMap = false,Material _material = null)
        {
            return base.InitPrefab(true, _material);
        }
    }
}
