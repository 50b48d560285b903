// The scene Unity would load: the menu and world map, with the prefabs and blank art registered.
using UnityEngine;

public static class Scene
{
    public const float LevelSpacing = 200;
    public const int CharacterCount = 15;
    public const int SkinCount = 6;

    public static void Build()
    {
        Engine.BeginScene();
        RegisterPrefabs();

        new GameObject("GameManagement").AddComponent<GameManagement>();

        // The camera looks down -z (turned 180 degrees), so higher levels, at lower x, lie to the right.
        var cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, 500);
        cameraObject.transform.eulerAngles = new Vector3(0, 180, 0);
        cameraObject.AddComponent<Camera>().orthographicSize = Screen.height / 2f;
        var cameraController = cameraObject.AddComponent<CameraController>();
        cameraController._minScroll = -29 * LevelSpacing;
        cameraController._maxScroll = 0;
        cameraController._speedScroll = 20;
        cameraController._limitScroll = 200;
        cameraController._acleScroll = 1;
        cameraController.targetMax = true;

        var map = new GameObject("WorldMap");
        map.AddComponent<Tile.TileInterface>();
        var mapManager = map.AddComponent<WorlMapManager>();
        mapManager.beginWorldLVL = new[] { World(0), World(10), World(20) };
        mapManager._maxLVLDesign = 30;

        var character = new GameObject("WorldCharacter");
        character.AddComponent<WorldCharacter>();
        cameraObject.AddComponent<CameraControl>().Target = character.transform;

        var sun = new GameObject("Sun");
        sun.transform.position = new Vector3(150, 500, 0);
        sun.AddComponent<FollowMainCamera>().SpeedRotate = 30;

        new GameObject("TouchArea").AddComponent<TouchEventDetect>();
        new GameObject("Player").AddComponent<PlayerDragControl>();

        Engine.Play();
    }

    static WorlMapManager.VarWorldList World(int beginLVL)
    {
        return new WorlMapManager.VarWorldList { beginLVL = beginLVL };
    }

    static void RegisterPrefabs()
    {
        for (int n = 1; n <= 30; n++)
        {
            var level = new GameObject("Level" + n);
            level.transform.position = new Vector3(-(n - 1) * LevelSpacing, 0, 0);
            level.AddComponent<WorldMapModle>().level = n;
            var island = new GameObject("Island");
            island.tag = "LevelNumber";
            island.transform.SetParent(level.transform, false);
            if (n % 2 == 0) island.AddComponent<Tile.WorldTeleport02>(); else island.AddComponent<Tile.WorldTeleport>();
            island.AddComponent<BoxCollider>().size = new Vector3(150, 150, 150);
            island.AddComponent<MeshRenderer>();
            Engine.Prefab(level);
            Resources.Register("WorldMap/Prefabs/World01/Level" + n, level);
        }
        for (int i = 1; i <= CharacterCount; i++)
            for (int s = 1; s <= SkinCount; s++)
            {
                string name = "Man_" + i + "_Skin_" + s;
                var man = new GameObject(name);
                var model = man.AddComponent<CharacterModel>();
                model._animator = man.AddComponent<Animator>();
                var mesh = new GameObject("Mesh");
                mesh.transform.SetParent(man.transform, false);
                mesh.AddComponent<SkinnedMeshRenderer>();
                Engine.Prefab(man);
                Resources.Register("SceneGameplay/Prefab/CharacterModel/" + name, man);
            }
    }
}
