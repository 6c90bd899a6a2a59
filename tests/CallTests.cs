/*
 * Exercises the smaller services: scene loading, the object serializer, the resources cache, the
 * pool, pop-up texts, dialogs and input. Each test drives the host through Host.Frame or
 * Host.RunFor, then reads scene names, log lines, live objects or fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CallTests : GameTest
{
    [Fact]
    public void ScenesLoadByNameByIndexByRestartAndByFade()
    {
        PlayerData.LevelNumber = 2;
        StartGame();
        int cleared = 0;
        ActionController.StarsChanged += () => cleared++;
        // Index 2 is the play scene, and the StarsChanged handler added before the load does not
        // run after it, so loading a scene drops the ActionController subscriptions.
        SceneController.LoadScene(2);
        Host.Frame();
        Assert.Equal("PlayScene", SceneController.GetActiveScene().name);
        ActionController.StarsChanged();
        Assert.Equal(0, cleared);

        SceneController.LoadScene("StartScene");
        Host.Frame();
        Assert.Equal("StartScene", Scene);
        Host.Frame();
        SceneController.RestartScene();
        Host.Frame();
        Assert.Equal("StartScene", Scene);
        // Split gives one more piece than there are matches, so Length - 2 counts the matches
        // after the first, which start-up logged for the saved level 2. The two counted are the
        // load by name and the restart.
        Assert.Equal(2, Log.ToString().Split("[Scene] StartScene").Length - 2);

        var demo = new GameObject("Demo").AddComponent<DemoScript>();
        demo.scene = "PlayScene";
        // GoFade switches to the scene in its scene field within one frame here.
        demo.GoFade();
        Host.Frame();
        Assert.Equal("PlayScene", Scene);
    }

    [Fact]
    public void ObjectSerializerRoundTripsBinaryAndXml()
    {
        var level = new Level { Number = 3, EnemyCount = 5, EnemyTimeStep = 1.5f, EnemiesTypes = new[] { 1, 4 } };
        var file = Path.Combine(DataPath, "level.bin");
        ObjectSerializer<Level>.BinarySerialize(level, file);
        Assert.Equal(new[] { 1, 4 }, ObjectSerializer<Level>.BinaryDeserialize(file).EnemiesTypes);

        var resource = Path.Combine(AppContext.BaseDirectory, "Resources", "level-test.bytes");
        // A .bytes file under Resources next to the test binary loads by its name without
        // extension. It is deleted even if the assert fails.
        File.Copy(file, resource, true);
        try { Assert.Equal(5, ObjectSerializer<Level>.BinaryDeserializeFromResources("level-test").EnemyCount); }
        finally { File.Delete(resource); }
        Assert.Null(ObjectSerializer<Level>.BinaryDeserializeFromResources("missing"));

        file = Path.Combine(DataPath, "level.xml");
        ObjectSerializer<Level>.XMLSerialize(level, file);
        Assert.Equal(1.5f, ObjectSerializer<Level>.XMLDeserialize(file).EnemyTimeStep);
        // empty.xml is never written, so this gives null, as the unknown resource name did, rather
        // than throwing.
        Assert.Null(ObjectSerializer<Level>.XMLDeserialize(Path.Combine(DataPath, "empty.xml")));
        var xml = ObjectSerializer<Level>.XMLSerializeToString(level);
        Assert.Equal(3, ObjectSerializer<Level>.XMLDeserializeFromString(xml).Number);
    }

    [Fact]
    public void ResourcesCacheLoadsOnceUntilCleared()
    {
        var file = Path.Combine(AppContext.BaseDirectory, "Resources", "cache-test.png");
        File.WriteAllBytes(file, new byte[0]);
        var sprite = ResourcesCache.GetSprite("cache-test");
        // The file is gone before the second request, so getting the same sprite back proves the
        // cache served it. After Clear, the same request finds nothing.
        File.Delete(file);
        Assert.NotNull(sprite);
        Assert.Same(sprite, ResourcesCache.GetSprite("cache-test"));
        Assert.Null(ResourcesCache.GetGameObject("cache-test"));
        ResourcesCache.Clear();
        Assert.Null(ResourcesCache.GetSprite("cache-test"));
    }

    [Fact]
    public void ThePoolHandsOutWhatWasReturned()
    {
        Play(1, false, 1);
        var bullet = ObjectsPool.Instance.GetBullet();
        // A returned bullet is deactivated and is the next one handed out, active again.
        ObjectsPool.Instance.ReturnToPool(bullet);
        Assert.False(bullet.gameObject.activeSelf);
        Assert.Same(bullet, ObjectsPool.Instance.GetBullet());
        Assert.True(bullet.gameObject.activeSelf);

        var enemy = ObjectsPool.Instance.GetEnemy(1);
        // Enemies are pooled per type. After ReturnToPoolAll, type 2 gets a different object,
        // while type 1 gets the returned one back.
        ObjectsPool.Instance.ReturnToPoolAll();
        Assert.NotSame(enemy, ObjectsPool.Instance.GetEnemy(2));
        Assert.Same(enemy, ObjectsPool.Instance.GetEnemy(1));
    }

    [Fact]
    public void PopUpsShowByKindAndPhrasesStayInsideTheScreen()
    {
        Play(1, false, 1);
        int count = Host.Objects.Count();
        // Show without a screen position creates no object.
        PopUpText.Instance.Show("nothing", 10, 3);
        Assert.Equal(count, Host.Objects.Count());

        // A point 10 pixels from the top-right corner is pulled inward, so the phrase sits 200
        // pixels left of the right edge and 75 below the top. The last argument of Assert.Equal
        // compares to one decimal place.
        PopUpText.Instance.Show("at the edge", 50, new Vector2(Screen.width - 10, Screen.height - 10), 2);
        var phrase = Host.Objects.Last(t => t.name == "Phrase").transform;
        Assert.Equal("at the edge", phrase.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.Equal(Screen.width - 200, phrase.position.x, 1);
        Assert.Equal(Screen.height - 75, phrase.position.y, 1);
    }

    [Fact]
    public void DialogsOpenTheFirstOfANameAndCloseAll()
    {
        Play(1, false, 1);
        var second = new GameObject("SecondRateUs").AddComponent<RateUsDialog>();
        // Scenes.Set writes the private m_DialogName field, giving the added dialog the same name.
        // OpenDialog opens the one already in the scene, and opening BackToMenu leaves RateUs
        // open.
        Scenes.Set(second, "m_DialogName", "RateUs");
        Dialog.OpenDialog("RateUs");
        Dialog.OpenDialog("BackToMenu");
        Assert.True(IsOpen("RateUs"));
        Assert.False(second.IsOpened);
        Dialog.CloseDialog("BackToMenu");
        Assert.False(IsOpen("BackToMenu"));
        Dialog.OpenDialog("BackToMenu");
        Dialog.CloseAllDialogs();
        Assert.False(IsOpen("RateUs") || IsOpen("BackToMenu"));
    }

    [Fact]
    public void InputTellsClicksDoubleClicksSwipesAndHolding()
    {
        Play(1, false, 1);
        var seen = new List<InputType>();
        InputController.Action_Input += info => seen.Add(info.Type);
        // Two quick taps give Click then DoubleClick, and after a one-second wait a tap is a Click
        // again. Holding for 0.5 s sets Holding without raising an event, and releasing 500 pixels
        // to the right gives a Swipe.
        Run("tap", "tap", "wait 1", "tap");
        Input.mousePosition = new Vector3(100, 100);
        Input.SetMouseButton(true);
        Host.RunFor(0.5f);
        Assert.True(InputController.Instance.Holding);
        Input.mousePosition = new Vector3(600, 100);
        Input.SetMouseButton(false);
        Host.Frame();
        Assert.False(InputController.Instance.Holding);
        Assert.Equal(new[] { InputType.Click, InputType.DoubleClick, InputType.Click, InputType.Swipe }, seen);
    }
}
