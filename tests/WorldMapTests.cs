/*
 * Covers the world map scene. It checks that the chosen character and skin are saved and read
 * back, that the camera drags, flings and springs back past the edges, and that world chunks load
 * and unload as the camera scrolls. It also covers taps versus drags on level islands, the sun
 * following the camera, starting the game and touch-event logging. The last test drives
 * ScrollController on its own, outside the scene, stepping its state by hand.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldMapTests : Play
{
    static float CameraX { get { return Camera.main.transform.position.x; } }

    static int[] LoadedLevels()
    {
        // Levels are sorted so the comparisons do not depend on the order the models were created.
        return WorlMapManager.Instance.GetComponentsInChildren<WorldMapModle>().Select(m => m.level).OrderBy(l => l).ToArray();
    }

    [Fact]
    public void FirstStartWritesTheSaveAndTheNextReadsItBack()
    {
        Start();
        // The design sheet holds 15 characters, and a first start saves character 0 as bought.
        Assert.Equal(15, GameDesign.Instance._FileDesign._SheetCharacter.totalData);
        Assert.Equal(SaveGame.CharacterShop.enumCharacterShopState.bough, SaveGame._this.dataSaveDetail.listCharacterShop[0].state);
        SaveGame._this.dataSaveDetail.indexCharacterChoosing = 2;
        SaveGame._this.DataSave();

        Start();
        Assert.Equal(2, SaveGame._this.GetCharacterShopChoosingIndex());
        // Character index 2 with its default skin loads as Man_3_Skin_1, because both numbers in
        // the model name count from one.
        Assert.Equal("Man_3_Skin_1(Clone)", WorldCharacter._this._currentCharacterModel.name);
    }

    [Fact]
    public void SavedCharacterAndSkinStandOnTheMapWithAHiddenAnimationClone()
    {
        // The folder already exists but is empty here, unlike the first test, where Start finds no
        // folder at all.
        Directory.CreateDirectory(DataPath);
        Start();
        SaveGame._this.dataSaveDetail.indexCharacterChoosing = 1;
        SaveGame._this.dataSaveDetail.listCharacterShop[1].indexSkin = 2;
        SaveGame._this.DataSave();

        Start();
        CharacterModel model = WorldCharacter._this._currentCharacterModel;
        // Index 1 with skin 2 gives Man_2_Skin_3. The hidden clone carries an AnimClone suffix,
        // all its renderers are disabled, and the visible model plays idle.
        Assert.Equal("Man_2_Skin_3(Clone)", model.name);
        Assert.Same(WorldCharacter._this.transform, model.transform.parent);
        Assert.NotNull(model.GetComponent<CharacterTriggerAnim>());
        Assert.Equal("Man_2_Skin_3(Clone)AnimClone", model._cloneModel.name);
        Assert.All(model._cloneModel.GetComponentsInChildren<SkinnedMeshRenderer>(), r => Assert.False(r.enabled));
        Assert.Equal("idle", model._animator.playing);
    }

    [Fact]
    public void DragMovesTheCameraAReleaseFlingsItOnAndPastAnEdgeItSpringsBack()
    {
        Start();
        // A 200-pixel drag to the left puts the camera at -100. Within five frames of release the
        // fling carries it past -300, and after 120 frames it no longer moves.
        Run("mouse down 600 640", "mouse move 500 640", "mouse move 400 640");
        Assert.Equal(-100, CameraX);
        Run("mouse up 400 640", "frames 5");
        Assert.True(CameraX < -300);
        Run("frames 120");
        float rest = CameraX;
        Run("frames 10");
        Assert.Equal(rest, CameraX);

        // Dragging right past the start edge leaves the camera at 200. It then springs back
        // through the range between 0 and 200 and comes to rest at 0.
        Start(Drag(100, 400, 3));
        Assert.Equal(200, CameraX);
        Run("frames 5");
        Assert.InRange(CameraX, 1, 199);
        Run("frames 120");
        Assert.Equal(0, CameraX);
    }

    [Fact]
    public void ScrollingFarLoadsTheNextWorldDropsTheOneBehindAndBackAgain()
    {
        Start();
        // Levels load twenty at a time. Three leftward drags shift the loaded set from 1–20 to
        // 11–30.
        Assert.Equal(Enumerable.Range(1, 20), LoadedLevels());
        for (int i = 0; i < 3; i++) Run(Drag(700, 100).Concat(new[] { "frames 60" }).ToArray());
        Assert.Equal(Enumerable.Range(11, 20), LoadedLevels());

        for (int i = 0; i < 6; i++)
        {
            Run(Drag(100, 700).Concat(new[] { "frames 60" }).ToArray());
            int[] levels = LoadedLevels();
            // On the way back the set never repeats a level or exceeds 20, and every level whose
            // position, -(n - 1) × LevelSpacing, falls inside the viewport must be loaded.
            Assert.Equal(levels.Distinct().Count(), levels.Length);
            Assert.True(levels.Length <= 20);
            var onScreen = Enumerable.Range(1, 30).Where(n => Camera.main.WorldToViewportPoint(new Vector3(-(n - 1) * Scene.LevelSpacing, 0, 0)).x is >= 0 and <= 1);
            Assert.Subset(levels.ToHashSet(), onScreen.ToHashSet());
        }
        // Back at the start only 1–10 remain, and one leftward drag loads 11–20 again.
        Assert.Equal(Enumerable.Range(1, 10), LoadedLevels());
        Run(Drag(700, 100));
        Assert.Equal(Enumerable.Range(1, 20), LoadedLevels());
    }

    [Fact]
    public void ATapOnALevelIslandAsksForThePlaySceneAndADragDoesNot()
    {
        Start();
        // A tap at 360,640 requests the play scene. A drag from the same point does not, and
        // neither does a tap at height 100.
        Assert.Contains("LoadSceneAsync ScenePlayLevel", Run("mouse down 360 640", "mouse up 360 640"));
        Assert.DoesNotContain("LoadSceneAsync", Run(Drag(360, 300, 2)));
        Assert.DoesNotContain("LoadSceneAsync", Run("mouse down 360 100", "mouse up 360 100"));
    }

    [Fact]
    public void TheSunKeepsItsOffsetToTheCameraAndTurns()
    {
        Start();
        FollowMainCamera sun = Find<FollowMainCamera>();
        Vector3 offset = sun.transform.position - Camera.main.transform.position;
        Run(Drag(600, 300, 3));
        // The offset to the camera must stay exactly the same after a drag, while the followed
        // object has turned to a positive y angle.
        Assert.Equal(offset, sun.transform.position - Camera.main.transform.position);
        Assert.True(sun.ObjectFollow.localEulerAngles.y > 0);
    }

    [Fact]
    public void StartGameStartsTheCameraFollowingAndSetsTheStartFlags()
    {
        // StartGame switches camera following on and sets the start flags on both animators.
        // Moving the character to x 50 then brings the camera to 50 after one frame.
        Start("call WorldCharacter StartGame");
        CharacterModel model = WorldCharacter._this._currentCharacterModel;
        Assert.True(CameraControl._this.IsFollow);
        Assert.True(model._animator.GetBool("HasStartGameNoZ"));
        Assert.True(model._cloneModel._animator.GetBool("HasStartGame"));
        WorldCharacter._this.transform.position = new Vector3(50, 0, 0);
        Run("frames 1");
        Assert.Equal(50, CameraX);
    }

    [Fact]
    public void PointerAndMouseEventsAreLogged()
    {
        Start();
        // The log is split into lines and trimmed so the four messages can be compared in order.
        Assert.Equal(new[] { "OnPointerDown", "OnPointerUp", "on mouse down", "on mouse up" },
            Run("call TouchEventDetect OnPointerDown", "call TouchEventDetect OnPointerUp", "call PlayerDragControl OnMouseDown", "call PlayerDragControl OnMouseUp")
                .Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()));
    }

    [Fact]
    public void ScrollRulesFlingOnDecayingSpringBackAtThePinnedSpeedAndKeepToTheBand()
    {
        var scroll = new ScrollController();
        // Here the band runs from -1000 to 0. The test shows it stretches 200 past the 0 end and
        // springs back 20 per update.
        scroll.Init(-1000, 0, 200, 20, 1, true);
        scroll.SetCurrent(0);
        scroll.SetState(0);
        // After a -10 offset and a release, the first update reaches -19. The fling then decays
        // and stops between -101 and -90.
        scroll.AddOffset(-10);
        scroll.ForceToTarget();
        scroll.End();
        scroll.UpdateScroll();
        Assert.Equal(-19, scroll.GetCurrent(), 3);
        for (int i = 0; i < 100; i++) scroll.UpdateScroll();
        Assert.False(scroll.IsScrolling());
        Assert.InRange(scroll.GetCurrent(), -101, -90);

        scroll.SetCurrent(0);
        scroll.AddOffset(500);
        // An offset of 500 is cut back to the 200 extension. State 1 holds that position, and
        // state 2 walks it back to 0 in steps of 20 and stays there.
        scroll.ValidateRangeExt();
        scroll.ForceToTarget();
        Assert.Equal(200, scroll.GetCurrent());
        scroll.SetState(1);
        scroll.UpdateScroll();
        Assert.Equal(200, scroll.GetCurrent());
        scroll.SetState(2);
        var path = Enumerable.Range(0, 12).Select(_ => { scroll.UpdateScroll(); return scroll.GetCurrent(); }).ToArray();
        Assert.Equal(new float[] { 200, 180, 160, 140, 120, 100, 80, 60, 40, 20, 0, 0 }, path);
    }
}
