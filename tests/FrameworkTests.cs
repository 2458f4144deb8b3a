/*
 * Tests the shared framework pieces and two game paths that run through published messages. The
 * pieces are SingletonMono's lifetime and its entries in AdapterPublicSubscribeSystem, the CS
 * publish-subscribe system, EventTriggerListener handlers, OnExit's press scaling, and
 * MapGeneration's revive and layout lookups. In the game paths, a fish swap puts the new fish
 * above the first revive point, and GameUI stops moving the progress bar after a win. Most tests
 * reset through TestUtil first; the publish-subscribe test builds its own system and needs no
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrameworkTests
{
    /// <summary>
    /// Probe exposes the inherited cSPublicSubscribeSystem so it can be compared with what the
    /// adapter holds under "Probe" and "CS".
    /// </summary>
    class Probe : SingletonMono<Probe>
    {
        public object System { get { return cSPublicSubscribeSystem; } }
    }

    static AdapterPublicSubscribeSystem Adapter { get { return Singleton<AdapterPublicSubscribeSystem>.Instance; } }

    [Fact]
    public void MapPublishingInitPosPlacesTheNewFishPointEightAboveTheFirstRevivePoint()
    {
        ball old = TestUtil.StartGame();
        // The new fish goes 0.8 above revive point 0: (4, 1) becomes (4, 1.8).
        Map.Instance.revives[0] = new Vector3(4, 1, 0);

        Map.Instance.ChanglePlayer("1001");
        Host.Frames(2);

        // The old fish has been destroyed, which Unity's == operator reports as null.
        Assert.True(old == null);
        Assert.NotSame(old, ball.Instance);
        Assert.Equal(new Vector3(4, 1.8f, 0), ball.Instance.transform.position);
    }

    [Fact]
    public void AfterTheWinGameUIHasUnsubscribedAndNoLongerUpdatesTheBar()
    {
        ball fish = TestUtil.StartGame();
        Image bar = DisplayUtil.GetChildComponent<Image>(GameUI.Instance.gameObject, "progressBar_image");
        // With the fish at x 6, the bar is half full.
        fish.transform.position = new Vector3(6, 1, 0);
        Host.Frames(1);
        Assert.Equal(0.5f, bar.fillAmount);

        GameObject finish = DisplayUtil.GetChild(Map.Instance.gameObject, "finish").transform.Find("plate").gameObject;
        Host.CollisionEnter(fish.gameObject, finish, (Vector2)finish.transform.position);
        Host.Frames(2);
        Assert.Equal(1f, bar.fillAmount);

        // After the win, the bar is set to 0.3 by hand and the fish is moved. If GameUI were still
        // subscribed, the next frames would change the bar, so keeping 0.3 shows it has left.
        fish.transform.position = new Vector3(3, 1, 0);
        bar.fillAmount = 0.3f;
        gameResult.Instance.getPublicSubscribeSystem.Publish("GameState_Win");
        Host.Frames(2);
        Assert.Equal(0.3f, bar.fillAmount);
    }

    [Fact]
    public void AButtonWithOnExitShrinksWhenPressedAndIsBackAtOneAfterThePointerExits()
    {
        TestUtil.Reset();
        GameObject button = new GameObject("button", typeof(OnExit));
        Host.Frames(1);

        Host.PointerDown(button);
        Host.Frames(3);
        // Three frames into the press the scale is partway down, and by seven frames it has
        // settled at 0.75.
        Assert.InRange(button.transform.localScale.x, 0.76f, 0.99f);
        Host.Frames(4);
        Assert.Equal(new Vector3(0.75f, 0.75f, 0.75f), button.transform.localScale);

        Host.PointerExit(button);
        Host.Frames(7);
        Assert.Equal(Vector3.one, button.transform.localScale);
    }

    [Fact]
    public void EventTriggerListenerHandsItsArgsToEachHandlerUntilThatTypeIsRemoved()
    {
        TestUtil.Reset();
        GameObject go = new GameObject("go");
        string calls = "";
        EventTriggerListener listener = EventTriggerListener.Get(go);
        // Extra arguments belong to each handler. On the first click the OnDown handler writes
        // "d", the first OnClick handler writes "go", "a" and "1", and the second writes its empty
        // args length, "0". After the OnClick removal only "d" is added again.
        listener.SetEventHandle(EnumTouchEventType.OnClick, (g, data, args) => calls += g.name + args[0] + args[1], "a", 1);
        listener.SetEventHandle(EnumTouchEventType.OnClick, (g, data, args) => calls += args.Length);
        listener.SetEventHandle(EnumTouchEventType.OnDown, (g, data, args) => calls += "d");

        Host.Click(go);
        EventTriggerListener.Get(go).RemoveEventHandle(EnumTouchEventType.OnClick);
        Host.Click(go);

        Assert.Equal("dgoa10d", calls);
    }

    [Fact]
    public void MapGenerationFindsTheParentOfAMissingRevivePointAndALayoutPartThatIsInactive()
    {
        TestUtil.Reset();
        // The resetPos template sits under an inactive holder so that it does not wake by itself.
        GameObject holder = new GameObject("assets");
        holder.SetActive(false);
        MapGeneration generation = new GameObject("gen").AddComponent<MapGeneration>();
        generation.gos = new[] { new GameObject("resetPos") };
        generation.gos[0].transform.SetParent(holder.transform);
        GameObject go = new GameObject("ground");
        GameObject plate = new GameObject("plate");
        plate.transform.SetParent(go.transform);
        plate.SetActive(false);
        layout part = plate.AddComponent<layout>();

        signConfig config = new signConfig
        {
            revives = new[] { new ReviveConfig("resetPos", 2, 0, true), new ReviveConfig("plate/resetPos", 2, 1, false) },
            layouts = new[] { new layoutConfig("plate", 7) },
        };
        // A bare "resetPos" path puts the revive on the ground object, while "plate/resetPos" puts
        // it on the inactive plate. The "plate" layout is still found although the plate is
        // inactive, and it gets index 7.
        generation.DeserializationRevive(go, config);
        generation.DeserializationLayout(go, config);

        Assert.True(go.transform.Find("resetPos(Clone)").GetComponent<Revive>().isEnable);
        Assert.NotNull(plate.transform.Find("resetPos(Clone)").GetComponent<Revive>());
        Assert.Equal(7, part.layoutIndex);
    }

    [Fact]
    public void SingletonMonoIsNullUntilOneWakesAndIsClearedOnlyByItsOwnDestroy()
    {
        TestUtil.Reset();
        // Inactive at first, the Probe has not woken, so no instance and no adapter entry exist
        // yet.
        GameObject first = new GameObject("first");
        first.SetActive(false);
        Probe older = first.AddComponent<Probe>();
        Assert.Null(Probe.Instance);
        Assert.Null(Adapter.Get("Probe", "CS"));

        first.SetActive(true);
        Assert.Same(older, Probe.Instance);
        Probe newer = new GameObject("second").AddComponent<Probe>();
        // Destroy takes effect at the end of the frame, so a frame is run before checking that the
        // newer Probe is now the instance with its systems registered.
        Object.Destroy(first);
        Host.Frames(1);
        Assert.Same(newer, Probe.Instance);
        Assert.Same(newer.System, Adapter.Get("Probe", "CS"));
        Assert.NotNull(Adapter.Get("Probe", "Lua"));

        // Destroying the current instance clears it and both of its adapter entries.
        Object.Destroy(newer.gameObject);
        Host.Frames(1);
        Assert.Null(Probe.Instance);
        Assert.Null(Adapter.Get("Probe", "CS"));
        Assert.Null(Adapter.Get("Probe", "Lua"));
    }

    [Fact]
    public void HandlersGetThePublishedArgumentsUntilRemovedByTheHandleSubscribeGave()
    {
        CSPublicSubscribeSystem system = new CSPublicSubscribeSystem();
        string got = "";
        // Subscribe returns the handle that RemoveLitener takes. Publishing InitPos at y 2 writes
        // "2" and then "+". PrintScreen writes "Win" and ignores the extra 3. An unknown object
        // removes nothing, and removing the handle leaves only "+" for the last InitPos, giving
        // "2+Win+".
        object handle = system.Subscribe<Vector3>("InitPos", v => got += v.y);
        system.Subscribe<EGameState>("PrintScreen", s => got += s);
        system.Subscribe("InitPos", () => got += "+");

        system.Publish("InitPos", new Vector3(0, 2, 0));
        system.Publish("PrintScreen", EGameState.Win, 3);
        system.RemoveLitener(new object());
        system.RemoveLitener(handle);
        system.Publish("InitPos", new Vector3(0, 5, 0));

        Assert.Equal("2+Win+", got);
    }
}
