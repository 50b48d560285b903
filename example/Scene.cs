// The scene Unity would load: the menu and world map, with the prefabs and blank art registered.
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// Level n sits at x = -(n - 1) * 200, so level 1 is at 0 and level 30 at -5800.
    /// </summary>
    public const float LevelSpacing = 200;
    /// <summary>
    /// Character prefabs and sprites are registered for 15 characters with 6 skins each, 90 models
    /// in all.
    /// </summary>
    public const int CharacterCount = 15;
    public const int SkinCount = 6;

    public static void Build()
    {
        // BeginScene comes first and Engine.Play last, so Engine.Play only runs once every object
        // and field below is set up.
        Engine.BeginScene();
        // Prefabs and assets go into Resources before any scene component is added.
        RegisterPrefabs();

        new GameObject("GameManagement").AddComponent<GameManagement>();

        // The camera looks down -z (turned 180 degrees), so higher levels, at lower x, lie to the right.
        var cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, 500);
        cameraObject.transform.eulerAngles = new Vector3(0, 180, 0);
        // Half the screen height as orthographic size makes the view Screen.height world units
        // tall, one unit per pixel.
        cameraObject.AddComponent<Camera>().orthographicSize = Screen.height / 2f;
        var cameraController = cameraObject.AddComponent<CameraController>();
        // -29 * 200 = -5800 is the x of level 30 and 0 that of level 1, so the scroll range spans
        // exactly the registered levels.
        cameraController._minScroll = -29 * LevelSpacing;
        cameraController._maxScroll = 0;
        cameraController._speedScroll = 20;
        cameraController._limitScroll = 200;
        cameraController._acleScroll = 1;
        cameraController.targetMax = true;

        var map = new GameObject("WorldMap");
        map.AddComponent<Tile.TileInterface>();
        var mapManager = map.AddComponent<WorlMapManager>();
        // Three world entries with beginLVL 0, 10 and 20; _maxLVLDesign 30 matches the 30 level
        // prefabs registered in RegisterPrefabs.
        mapManager.beginWorldLVL = new[] { World(0), World(10), World(20) };
        mapManager._maxLVLDesign = 30;

        var character = new GameObject("WorldCharacter");
        character.AddComponent<WorldCharacter>();
        cameraObject.AddComponent<CameraControl>().Target = character.transform;

        var sun = new GameObject("Sun");
        sun.transform.position = new Vector3(150, 500, 0);
        sun.AddComponent<FollowMainCamera>().SpeedRotate = 30;

        BuildMenu();

        new GameObject("TouchArea").AddComponent<TouchEventDetect>();
        new GameObject("Player").AddComponent<PlayerDragControl>();

        Engine.Play();
    }

    /// <summary>
    /// worldPositionStays false keeps the new object's local position at the origin, so the child
    /// lands on the parent's position.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Names count from 1: Sprites("Trophy", 3) gives Trophy1, Trophy2 and Trophy3.
    /// </summary>
    static Sprite[] Sprites(string prefix, int count)
    {
        var sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = prefix + (i + 1) };
        return sprites;
    }

    /// <summary>The menu's canvas: the top bar and the character shop screen.</summary>
    static void BuildMenu()
    {
        new GameObject("MainCharacter").AddComponent<MainCharacter>();
        new GameObject("Sound").AddComponent<CharacterSoundPlay>();
        var hud = new GameObject("HudManager").AddComponent<HudManager>();
        hud.TopHudRectTransform = (RectTransform)new GameObject("TopHud").AddComponent<TopHud>().transform;
        hud.CharacterScreen = new GameObject("CharacterScreen");
        hud.ShopScreen = new GameObject("ShopScreen");
        // Runs before the next lines, which read hud.DailyQuestButtonBoxUpHud.
        Engine.FillInspector(hud);
        // The daily quest box starts with alpha 0, 667 units to the left.
        hud.DailyQuestButtonBoxUpHud.alpha = 0;
        hud.DailyQuestButtonBoxUpHud.transform.localPosition = new Vector3(-667, 0, 0);
        // Two tracks: one under the daily quest box, one at the scene root, with different
        // HudDailyReward types.
        Track<HudDailyReward_2>(hud.DailyQuestButtonBoxUpHud.gameObject, "DailyPanelTrack");
        Track<HudDailyReward>(null, "DailyTrack");
        new GameObject("DailyBonus").AddComponent<HudDailyBonus>();
        BuildRecord();

        new GameObject("ApplovinController").AddComponent<ApplovinController>();
        new GameObject("TestADSManager").AddComponent<TestADSManager>();
        var ads = new GameObject("Ads");
        ads.AddComponent<Pine.Unity.AdmobController>();
        ads.AddComponent<Pine.Unity.UnityAdsController>();
        ads.AddComponent<Pine.Unity.VungleAdsController>();
        ads.AddComponent<Pine.Unity.GoogleService>();

        var screen = hud.CharacterScreen;
        var snapObject = Child(screen, "ScrollSnap");
        var scrollRect = snapObject.AddComponent<UnityEngine.UI.ScrollRect>();
        var snap = snapObject.AddComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap>();
        snap._scroll_rect = scrollRect;
        var viewport = Child(snapObject, "Viewport");
        // The viewport sits at x = 160 and covers the full screen size.
        viewport.transform.position = new Vector3(160, 0, 0);
        scrollRect.viewport = (RectTransform)viewport.transform;
        scrollRect.viewport.sizeDelta = new Vector2(Screen.width, Screen.height);
        var content = Child(viewport, "Content");
        scrollRect.content = (RectTransform)content.transform;
        var characterManager = content.AddComponent<HudCharacterManager>();
        characterManager.HorizontalScrollSnap = snap;
        // The card is left unparented and handed to Engine.Prefab, like the avatar and skin button
        // below; HudCharacterManager holds it as CharaterModel.
        var card = new GameObject("CharacterCard");
        ((RectTransform)card.transform).sizeDelta = new Vector2(400, 600);
        characterManager.CharaterModel = card.AddComponent<HudCharacterModel>();
        characterManager.CharaterModel.Rect = (RectTransform)card.transform;
        Engine.Prefab(card);
        Engine.FillInspector(characterManager, Child(screen, "CharacterInfo").transform);

        var avatars = Child(screen, "AvatarRow").AddComponent<HudAvatarManager>();
        // The row has a HorizontalLayoutGroup and the avatar template a LayoutElement, set as its
        // layout field.
        avatars.gameObject.AddComponent<UnityEngine.UI.HorizontalLayoutGroup>();
        avatars.contentPanel = (RectTransform)avatars.transform;
        var avatar = new GameObject("Avatar");
        avatars.Avatar = avatar.AddComponent<HudAvatar>();
        avatars.Avatar.layout = avatar.AddComponent<UnityEngine.UI.LayoutElement>();
        Engine.Prefab(avatar);

        var skinGroup = Child(screen, "SkinGroup");
        var skins = Child(skinGroup, "SkinList").AddComponent<HudSkinManager>();
        // The manager lives on SkinList, but its parent SkinGroup is what it gets as the SkinGroup
        // rect.
        skins.SkinGroup = (RectTransform)skinGroup.transform;
        var skinButton = new GameObject("SkinButton");
        skins.Skin = skinButton.AddComponent<HudSkinCharacter>();
        Engine.Prefab(skinButton);

        BuildShop(hud);

        Child(screen, "Stage3D").AddComponent<HudCharacter3dModel>();
        var relics = Child(screen, "Relics").AddComponent<RelicHudObject>();
        relics._listRelic = new System.Collections.Generic.List<RelicHudObject.RelicHud>();
        // Three relic slots, each with a gray icon sprite RelicGray0 to RelicGray2 and a model
        // child.
        for (int i = 0; i < 3; i++)
            relics._listRelic.Add(new RelicHudObject.RelicHud { _iconGray = new Sprite { name = "RelicGray" + i }, _model = Child(relics.gameObject, "RelicModel" + i) });
    }

    /// <summary>The dialog on the menu's canvas and the record panel with its face cam button.</summary>
    static void BuildRecord()
    {
        var canvas = new GameObject("HudController").AddComponent<HudController>();
        canvas._dialog = Child(canvas.gameObject, "Dialog").AddComponent<Dialog>();
        // The dialog is filled and then deactivated, so it starts hidden.
        Engine.FillInspector(canvas._dialog);
        canvas._dialog.gameObject.SetActive(false);

        var record = new GameObject("RecordController");
        var controller = record.AddComponent<RecordController>();
        record.AddComponent<WebcameController>();
        var panel = Child(record, "RecordPanel");
        panel.AddComponent<CanvasGroup>();
        controller._rectRecord = (RectTransform)panel.transform;
        var button = Child(panel, "ButtonRecord");
        button.AddComponent<CanvasGroup>();
        controller._btRecord = button.AddComponent<UnityEngine.UI.Button>();
        controller._faceCame = Child(button, "FaceCam").AddComponent<UnityEngine.UI.RawImage>();
        // The panel is deactivated only after its button and face cam image are built and
        // assigned.
        panel.SetActive(false);
    }

    /// <summary>A daily quest track: slot 0 is in the scene, the others are cloned from it.</summary>
    static void Track<T>(GameObject parent, string name) where T : HudDailyReward
    {
        // A null parent makes the track a scene root.
        var track = parent == null ? new GameObject(name) : Child(parent, name);
        track.AddComponent<UnityEngine.UI.HorizontalLayoutGroup>();
        var reward = track.AddComponent<T>();
        // Only slot 0, a 120 by 120 Day child, is made here.
        reward.Daily = Child(track, "Day").AddComponent<HudDaily>();
        ((RectTransform)reward.Daily.transform).sizeDelta = new Vector2(120, 120);
    }

    /// <summary>The shop: four groups side by side in a scrolled view, with the items the code handles.</summary>
    static void BuildShop(HudManager hud)
    {
        new GameObject("IAPPurchasing").AddComponent<Pine.Unity.IAPPurchasing>();
        var screen = hud.ShopScreen;
        var scroll = Child(screen, "ShopScroll").AddComponent<UnityEngine.UI.ScrollRect>();
        var viewport = Child(scroll.gameObject, "Viewport");
        // With the viewport at world x = Screen.width / 2 and the view offset by -Screen.width /
        // 2, the view's origin is at world x 0; on a 1080-wide screen the viewport is at 540 and,
        // if centered, its left edge at 0.
        viewport.transform.position = new Vector3(Screen.width / 2f, 0, 0);
        scroll.viewport = (RectTransform)viewport.transform;
        scroll.viewport.sizeDelta = new Vector2(Screen.width, 800);
        var view = Child(viewport, "ViewScroll");
        view.transform.localPosition = new Vector3(-Screen.width / 2f, 0, 0);
        var shop = screen.AddComponent<HudShopManager>();
        shop.HorizontalScrollRect = scroll;
        shop.ViewSroll = (RectTransform)view.transform;
        // left is the running right edge of the groups built so far: MustHave with 4 items spans 0
        // to 800, SingleUse 800 to 1600, Coins with 5 items 1600 to 2600, Other 2600 to 2800.
        float left = 0;
        // The ints after the shop type become the items' DesignIndex values, one item each.
        shop.MustHaveItemGroup = Group(view, "MustHave", ref left, HudShopItem.enumTypeShop.IAP, 0, 1, 7, 100);
        shop.SingleUseGroup = Group(view, "SingleUse", ref left, HudShopItem.enumTypeShop.SingleUse, 0, 1, 2, 3);
        shop.CoinsGroup = Group(view, "Coins", ref left, HudShopItem.enumTypeShop.IAP, 2, 3, 4, 5, 6);
        shop.OtherGroup = Group(view, "Other", ref left, HudShopItem.enumTypeShop.Other, 0);
        Engine.FillInspector(shop, Child(screen, "Tabs").transform);
    }

    static GameObject Group(GameObject view, string name, ref float left, HudShopItem.enumTypeShop type, params int[] rows)
    {
        // A group is 200 units per item wide and is centered at left + width / 2, so its left edge
        // meets the previous group's right edge.
        const float itemWidth = 200;
        var group = Child(view, name);
        var rect = (RectTransform)group.transform;
        rect.sizeDelta = new Vector2(itemWidth * rows.Length, 600);
        rect.localPosition = new Vector3(left + rect.sizeDelta.x / 2, 0, 0);
        for (int i = 0; i < rows.Length; i++)
        {
            var item = Child(group, name + "Item" + rows[i]).AddComponent<HudShopItem>();
            item.typeShop = type;
            item.DesignIndex = rows[i];
            // Items are centered in the group: for 4 items, i = 0 to 3 give x = -300, -100, 100
            // and 300.
            item.transform.localPosition = new Vector3((i + 0.5f - rows.Length / 2f) * itemWidth, 0, 0);
        }
        left += rect.sizeDelta.x;
        return group;
    }

    static WorlMapManager.VarWorldList World(int beginLVL)
    {
        // Only beginLVL is set; other fields keep their defaults.
        return new WorlMapManager.VarWorldList { beginLVL = beginLVL };
    }

    static void RegisterPrefabs()
    {
        for (int n = 1; n <= 30; n++)
        {
            var level = new GameObject("Level" + n);
            // Same spacing as the camera's scroll range.
            level.transform.position = new Vector3(-(n - 1) * LevelSpacing, 0, 0);
            level.AddComponent<WorldMapModle>().level = n;
            var island = new GameObject("Island");
            island.tag = "LevelNumber";
            island.transform.SetParent(level.transform, false);
            // Even levels get WorldTeleport02, odd ones WorldTeleport.
            if (n % 2 == 0) island.AddComponent<Tile.WorldTeleport02>(); else island.AddComponent<Tile.WorldTeleport>();
            // A 150-unit cube collider on the island, which is tagged LevelNumber.
            island.AddComponent<BoxCollider>().size = new Vector3(150, 150, 150);
            island.AddComponent<MeshRenderer>();
            Engine.Prefab(level);
            // Each level is registered under WorldMap/Prefabs/World01/Level1 to Level30.
            Resources.Register("WorldMap/Prefabs/World01/Level" + n, level);
        }
        for (int i = 1; i <= CharacterCount; i++)
            for (int s = 1; s <= SkinCount; s++)
            {
                // 1-based names, e.g. Man_3_Skin_2 for character 3's second skin.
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
        var avatarSprites = new System.Collections.Generic.List<Sprite>();
        for (int i = 1; i <= CharacterCount; i++)
        {
            // Each character gets its own array of six sprites, Ui_Char_i_1 to Ui_Char_i_6.
            Resources.Register("SceneGameplay/Ui/texture_packer/Ui_Char_" + i, Sprites("Ui_Char_" + i + "_", SkinCount));
            // The avatar list is character-major: Mi_Ss lands at index (i - 1) * 6 + (s - 1), so
            // M2_S1 is at 6.
            for (int s = 1; s <= SkinCount; s++) avatarSprites.Add(new Sprite { name = "M" + i + "_S" + s });
        }
        Resources.Register("SceneGameplay/Ui/texture_packer/avatar", avatarSprites.ToArray());
        // The gray set repeats the same names in the same order as separate Sprite objects.
        Resources.Register("SceneGameplay/Ui/texture_packer/avatarGray", avatarSprites.ConvertAll(a => new Sprite { name = a.name }).ToArray());
        // CharacterCount trophy sprites, Trophy1 to Trophy15.
        Resources.Register("SceneGameplay/Ui/texture_packer/TrophyHud", Sprites("Trophy", CharacterCount));
    }
}
