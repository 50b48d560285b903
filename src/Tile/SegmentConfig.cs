namespace Tile
{
    /// <summary>
    /// One segment entry of a level's inspector list.
    /// </summary>
    [System.Serializable]
    public class SegmentConfig
    {
    }
}
