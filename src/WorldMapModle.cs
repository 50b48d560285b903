/*
 * Prepares a map section for reuse: Init destroys any objects still tracked, then re-initializes
 * every child tile and obstacle generator with the shared material. FirstInit records the starting
 * scale and creates the tracking list.
 */
using UnityEngine;
using System.Collections.Generic;
using Tile;

public class WorldMapModle : MonoBehaviour
{
    public Material _material;
    public int level;
    List<GameObject> _listNeedDestroy;
    TileInterface[] listTileInterface;

    ObstacleGenModel[] listGenModel;
    public List<SegmentConfig> _listSegment;

    private Vector3 _baseLocalScale;
    void ResetToDefault()
    {
        if (_listNeedDestroy != null)
        {
            for (int i = 0; i < _listNeedDestroy.Count; i++)
            {
                GameObject.Destroy(_listNeedDestroy[i].gameObject);
            }
            // Emptying the list keeps a later Init from destroying the same objects again.
            _listNeedDestroy.Clear();
        }
    }
    public void FirstInit()
    {
        _baseLocalScale = this.transform.localScale;
        _listNeedDestroy = new List<GameObject>();
    }

    public void Init()
    {
        ResetToDefault();
        // Children are looked up only on the first Init, so children added later are not
        // initialized.
        if (listTileInterface == null)
        {
            listTileInterface = GetComponentsInChildren<TileInterface>();
        }
        for (int i = 0; i < listTileInterface.Length; i++)
        {
            listTileInterface[i].InitValue();
            listTileInterface[i].InitPrefab(true,_material);

        }
        if (listGenModel == null)
        {
            listGenModel = GetComponentsInChildren<ObstacleGenModel>();
        }
        for (int i = 0; i < listGenModel.Length; i++)
        {

            listGenModel[i].InitPrefab(_material);
        }
    }

}
