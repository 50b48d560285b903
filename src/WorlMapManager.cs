/*
 * Streams world-map level prefabs, keeping the world being played and one neighbour world,
 * _secondWorldLoad, loaded. In beginWorldLVL, each entry's beginLVL is a world's lower level
 * bound, and the next entry's beginLVL, or _maxLVLDesign for the last world, is its upper bound.
 * Init loads both worlds and moves the camera to the teleport tile of the playing level. Each
 * frame UpdateWorldMap reads the camera's drag direction. When a boundary level leaves the view
 * far enough, it destroys one world and loads the one on the other side. Level objects live in
 * _listPool, searched linearly by level number.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class WorlMapManager : PineGameObject
{
    public static WorlMapManager Instance;
    #region var inner
    class VarListLevel
    {
        public WorldMapModle _mapModel;
        /// <summary>
        /// This holds the prefab name and is compared when a pooled entry is reused.
        /// </summary>
        public string Type = "null";
    }
    /// <summary>
    /// Serializable so the world table can be edited in the inspector; isLoad is reset in Init and
    /// set or cleared as a world is loaded or destroyed.
    /// </summary>
    [System.Serializable]
    public class VarWorldList
    {
        public int beginLVL;
        public bool isLoad;
    }
    #endregion
    #region External
    // --- extend script
    Tile.TileInterface _tileInterface;
    #endregion

    #region variable
    List<VarListLevel> _listPool;
    public VarWorldList[] beginWorldLVL;
    /// <summary>
    /// This is the upper level bound of the last world.
    /// </summary>
    public int _maxLVLDesign = 2;
    #endregion

    #region internal
    #region Control buffer
    int _currentLVLPlaying;
    int _currenWorldPlaying;
    int _secondWorldLoad;
    #endregion
    #endregion

    #region Unity Lifecircle
    protected override void Awake()
    {
        base.CreateSingleton<WorlMapManager>(ref WorlMapManager.Instance, false, false);
        // extend script
        _tileInterface = transform.GetComponent<Tile.TileInterface>();
        // A Tile.TileInterface on this GameObject is required, and it is initialised before any
        // level is created.
        _tileInterface.Init();

        _listPool = new List<VarListLevel>();
    }

    // Use this for initialization
    void Start()
    {
        Init();
        
    }

    public void Init()
    {
        for (int i = 0; i < beginWorldLVL.Length; i++)
        {
            beginWorldLVL[i].isLoad = false;
        }
        _currentLVLPlaying = 0;
        _currenWorldPlaying = GetCurrentWorldPlay(_currentLVLPlaying);
        // With three worlds and the current world at 0, the neighbour is 1. With one world it is
        // -1, which LoadWorldMap ignores because GetBeginLVLInWorld returns -1.
        if (_currenWorldPlaying <= beginWorldLVL.Length - 2)
            _secondWorldLoad = _currenWorldPlaying + 1;          // Load next world
        else
            _secondWorldLoad = _currenWorldPlaying - 1;          // Load previous world
        // init world
        Respawn();
        // init display character base on data save
        WorldCharacter._this.Init();
        // Init sun
        FollowMainCamera._this.SetFollow(true);
        // init camera and go back characterPlaying
        CameraController.Instance.SetPostTarget(GetTeleport(_currentLVLPlaying).x);
        
    }

    /// <summary>
    /// Returns the first index, in array order, whose beginLVL is at most the level, or 0 when
    /// there is none.
    /// </summary>
    int GetCurrentWorldPlay(int currentLVLPlay)
    {
        for (int i = 0; i < beginWorldLVL.Length; i++)
        {
            if (currentLVLPlay >= beginWorldLVL[i].beginLVL)
                return i;
        }
        return 0;
    }

    public void Respawn()
    {
        LoadWorldMap(_currenWorldPlaying);
        LoadWorldMap(_secondWorldLoad);
    }

    int GetBeginLVLInWorld(int world)
    {
        if (world >= 0 && world < beginWorldLVL.Length)
            return beginWorldLVL[world].beginLVL;
        return -1;
    }

    /// <summary>
    /// With begins {0, 10} and _maxLVLDesign 20, world 0 gets the bound 10 and world 1 gets 20; a
    /// world index out of range gives -1.
    /// </summary>
    int GetMaxLVLInWorld(int world)
    {
        if (world >= 0 && world < beginWorldLVL.Length)
        {
            if (world < beginWorldLVL.Length - 1)
                return beginWorldLVL[world + 1].beginLVL;
            return _maxLVLDesign;
        }
        return -1;
    }

    void LoadWorldMap(int world)
    {
        int beginLVL = GetBeginLVLInWorld(world);
        int maxLVL = GetMaxLVLInWorld(world);
        if (beginLVL > -1 && maxLVL > -1)
        {
            beginWorldLVL[world].isLoad = true;
            // Levels run from beginLVL+1 to the bound, so world 0 in that example creates Level1
            // to Level10.
            for (int i = beginLVL; i < maxLVL; i++)
            {
                InitLevel(i + 1);
            }
        }
    }

    void ClearWorldMap(int world)
    {
        int beginLVL = GetBeginLVLInWorld(world);
        int maxLVL = GetMaxLVLInWorld(world);
        if (beginLVL > -1 && maxLVL > -1)
        {
            beginWorldLVL[world].isLoad = false;
            for (int i = beginLVL; i < maxLVL; i++)
            {
                // The index is looked up again for every level because RemoveAt shifts the entries
                // after it.
                int lvlIndex = GetWorldLevelIndex(i + 1);
                if (lvlIndex != -1)
                {
                    // Entries are destroyed rather than deactivated, so InitLevel's reuse branch
                    // never finds them.
                    Destroy(_listPool[lvlIndex]._mapModel.gameObject);
                    _listPool.RemoveAt(lvlIndex);
                }
            }
        }
    }
    
    VarListLevel GetWorldLevel(int lvl)
    {
        for (int i = 0; i < _listPool.Count; i++)
        {
            if (_listPool[i]._mapModel.level == lvl)
            {
                return _listPool[i];
            }
        }

        return null;
    }

    int GetWorldLevelIndex(int lvl)
    {
        for (int i = 0; i < _listPool.Count; i++)
        {
            if (_listPool[i]._mapModel.level == lvl)
            {
                return i;
            }
        }

        return -1;
    }

    void InitLevel(int lvl)
    {
        VarListLevel _mapModelBase = null;
        // Every level is loaded from the World01 folder whatever world it belongs to; level 12
        // gives the path ending in Level12.
        string path = new StringBuilder().AppendFormat("WorldMap/Prefabs/World01/Level{0}", lvl).ToString();
        WorldMapModle _mapResource = Resources.Load<WorldMapModle>(path);
        for (int i = 0; i < _listPool.Count; i++)
        {
            // An inactive entry made from the same prefab is reused; otherwise a new instance is
            // created and FirstInit runs once for it.
            if (!_listPool[i]._mapModel.gameObject.activeSelf && _listPool[i].Type.Equals(_mapResource.gameObject.name))
            {
                _mapModelBase = _listPool[i];
                break;
            }
        }

        if (_mapModelBase == null)
        {
            WorldMapModle _mapModel = Instantiate(_mapResource);
            _mapModelBase = new VarListLevel();
            _mapModelBase.Type = _mapResource.gameObject.name;
            _mapModelBase._mapModel = _mapModel;
            _mapModelBase._mapModel.FirstInit();
            _listPool.Add(_mapModelBase);

        }
        else
        {
            _mapModelBase._mapModel.gameObject.SetActive(true);
        }
        // Reused or new, the object is parented under this manager and Init runs on it each time.
        _mapModelBase._mapModel.transform.parent = transform;
        _mapModelBase._mapModel.Init();
    }

    public Vector3 GetTeleport(int lvl)
    {
        for (int i = 0; i < _listPool.Count; i++)
        {
            // Only active models count. The first TileInterface in the model's hierarchy that
            // carries a WorldTeleport or WorldTeleport02 component gives the position.
            if (_listPool[i]._mapModel.gameObject.activeSelf && _listPool[i]._mapModel.level == lvl)
            {
                Tile.TileInterface[] tileComponent = _listPool[i]._mapModel.GetComponentsInChildren<Tile.TileInterface>();
                foreach (Tile.TileInterface tile in tileComponent)
                {
                    if (tile.GetComponent<Tile.WorldTeleport>() != null || tile.GetComponent<Tile.WorldTeleport02>() != null)
                        return tile.transform.position;
                }
                   
            }
        }
        // With no match, Init moves the camera to x 0.
        return Vector3.zero;

    }

    /// <summary>
    /// Acts only while a drag direction is set, so nothing changes during a fling or at rest.
    /// </summary>
    public void UpdateWorldMap()
    {
        if (CameraController.Instance.GetDirectionMove() == CameraController.DirectionScroll.SCROLL_RIGHT)
        {
            // The neighbour is the next world. Once its first level is past 1.5 in the viewport,
            // the neighbour is dropped and the previous world is loaded instead.
            if (_currenWorldPlaying < _secondWorldLoad && _currenWorldPlaying > -1)
            {
                // --- check
                if(_secondWorldLoad < beginWorldLVL.Length)
                {
                    if (beginWorldLVL[_secondWorldLoad].isLoad)
                    {
                        int beginLVL = GetBeginLVLInWorld(_secondWorldLoad);
                        int lvlIndex = GetWorldLevelIndex(beginLVL + 1);
                        if (lvlIndex != -1)
                        {
                            // Viewport x above 1.5 means the first level of the neighbour world is
                            // half a screen past the right edge.
                            if (Camera.main.WorldToViewportPoint(_listPool[lvlIndex]._mapModel.transform.position).x > 1.5f)
                            {
                                ClearWorldMap(_secondWorldLoad);
                                // The world before the current one is loaded as the neighbour.
                                _secondWorldLoad = _currenWorldPlaying - 1;
                                LoadWorldMap(_secondWorldLoad);
                            }
                        }
                    }
                }
                else
                {
                    // The neighbour index is past the last world, as happens after a left move
                    // onto the last world, so the previous world is loaded instead.
                    _secondWorldLoad = _currenWorldPlaying - 1;
                    LoadWorldMap(_secondWorldLoad);
                }
            }
            else if (_currenWorldPlaying > _secondWorldLoad && _currenWorldPlaying < beginWorldLVL.Length && _secondWorldLoad > -1)
            {
                // The neighbour is the previous world. Once the playing world's first level is
                // past 1.5, the playing world is destroyed, the neighbour becomes the playing
                // world, and the world before it is loaded.
                if(_currenWorldPlaying < beginWorldLVL.Length)
                {
                    int beginLVL = GetBeginLVLInWorld(_currenWorldPlaying);
                    int lvlIndex = GetWorldLevelIndex(beginLVL + 1);
                    if (lvlIndex != -1)
                    {
                        if (Camera.main.WorldToViewportPoint(_listPool[lvlIndex]._mapModel.transform.position).x > 1.5f)
                        {
                            ClearWorldMap(_currenWorldPlaying);
                            _currenWorldPlaying = _secondWorldLoad;
                            _secondWorldLoad = _currenWorldPlaying - 1;
                            LoadWorldMap(_secondWorldLoad);
                        }
                    }
                }
                else
                {
                    _secondWorldLoad = _currenWorldPlaying - 1;
                    LoadWorldMap(_secondWorldLoad);
                }
            }
        }
        else if (CameraController.Instance.GetDirectionMove() == CameraController.DirectionScroll.SCROLL_LEFT)
        {
            // The neighbour is the next world. When the playing world's level at max−1 lies a
            // quarter screen beyond the left edge, the neighbour becomes the playing world and the
            // world after it is loaded; past the last world that load does nothing.
            if (_currenWorldPlaying < _secondWorldLoad && _secondWorldLoad < beginWorldLVL.Length && _currenWorldPlaying > -1)
            {
                if (beginWorldLVL[_currenWorldPlaying].isLoad)
                {
                    // For a world holding levels 1 to 10, this looks up level 9.
                    int maxLVL = GetMaxLVLInWorld(_currenWorldPlaying) - 1;
                    int lvlIndex = GetWorldLevelIndex(maxLVL);
                    if (lvlIndex != -1)
                    {
                        if (Camera.main.WorldToViewportPoint(_listPool[lvlIndex]._mapModel.transform.position).x < -0.25f)
                        {
                            ClearWorldMap(_currenWorldPlaying);
                            _currenWorldPlaying = _secondWorldLoad;
                            _secondWorldLoad = _currenWorldPlaying + 1;
                            LoadWorldMap(_secondWorldLoad);
                        }
                    }
                }
            }
            else if (_currenWorldPlaying > _secondWorldLoad && _currenWorldPlaying < beginWorldLVL.Length && _secondWorldLoad > -1)
            {
                // The neighbour is the previous world. When its level at max−1 leaves to the left,
                // it is destroyed and the next world is loaded as the neighbour.
                int maxLVL = GetMaxLVLInWorld(_secondWorldLoad) - 1;
                int lvlIndex = GetWorldLevelIndex(maxLVL);
                if (lvlIndex != -1)
                {
                    if (Camera.main.WorldToViewportPoint(_listPool[lvlIndex]._mapModel.transform.position).x < -0.25f)
                    {
                        ClearWorldMap(_secondWorldLoad);
                        _secondWorldLoad = _currenWorldPlaying + 1;
                        LoadWorldMap(_secondWorldLoad);
                    }
                }
            }
            else if (_secondWorldLoad < 0)
            {
                // Mirror of the right scroll past the last world: the first world loads its next one.
                _secondWorldLoad = _currenWorldPlaying + 1;
                LoadWorldMap(_secondWorldLoad);
            }
        }
    }
    #endregion
}
