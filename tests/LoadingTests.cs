/*
 * Exercises the loading pipeline against real files in a temporary folder named for the test
 * process. Setup resets shared state, points Host.persistentDataPath at that folder, initialises
 * ResourceManager and roots LoaderManager.baseAssetURL there. Bundle then writes an encrypted
 * bundle file and builds its type-2 registry entry, so Setup has to run first. Each test queues
 * loads on LoaderManager.instance() and advances frames with Host.Frames, because loads deliver
 * their callbacks during frames rather than at once. It then checks the callbacks, bag completion,
 * the loaded data and the DES round trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class LoadingTests
{
    static void Setup()
    {
        TestUtil.Reset();
        // Tests in one process share this folder, which is why Bundle gives every bundle a fresh
        // id.
        Host.persistentDataPath = Path.Combine(Path.GetTempPath(), "loading-tests-" + Environment.ProcessId);
        ResourceManager.Init();
        // The file URL ends in a slash so that an entry path such as "bundles/<id>" points at the
        // same file Bundle wrote with Path.Combine.
        LoaderManager.baseAssetURL = "file:///" + Host.persistentDataPath + "/";
    }

    /// <summary>A bundle file holding one registered asset, and its registry entry (a fresh id).</summary>
    static AssetBundleInfo Bundle(string asset)
    {
        // The 32 hex digits of the "N" Guid keep ids and files distinct even when two bundles use
        // the same asset name.
        string id = asset + Guid.NewGuid().ToString("N");
        // LoadAsset later finds the asset by this name, as the first test checks with "fish".
        Host.RegisterAsset(new GameObject(asset));
        Directory.CreateDirectory(Path.Combine(Host.persistentDataPath, "bundles"));
        File.WriteAllBytes(Path.Combine(Host.persistentDataPath, "bundles", id), RunTimeEncrypt.EncyptOrDesAssetBunlde(Encoding.UTF8.GetBytes(asset)));
        // Type code 2 yields an AssetBundleInfo, whose path is relative to the persistent data
        // folder.
        return (AssetBundleInfo)FileType.getInfoByType(2, new Dictionary<string, object> { { "id", id }, { "path", "bundles/" + id } });
    }

    [Fact]
    public void ABundleFileReachesItsCallbackAndASecondLoadAnswersAtOnce()
    {
        Setup();
        AssetBundleInfo info = Bundle("fish");
        ResourceManager.addResource(info);
        var got = new List<ResourceInfo>();

        LoaderManager.instance().load(info.id, got.Add, 1);
        // Nothing arrives synchronously on a first load; two frames are enough for the callback.
        Assert.Empty(got);
        Host.Frames(2);
        Assert.Equal(new[] { info }, got);
        Assert.Equal("fish", info.assetBundle.LoadAsset("fish").name);

        // An already loaded info answers its callback at once, so the count reaches 2 without
        // advancing any frame.
        LoaderManager.instance().loadInfo(info, got.Add);
        Assert.Equal(2, got.Count);
    }

    [Fact]
    public void AMissingFileReachesTheErrorCallbackAndTheNextQueuedLoadStillRuns()
    {
        Setup();
        // No file exists at bundles/none, so this load fails.
        AssetBundleInfo missing = (AssetBundleInfo)FileType.getInfoByType(2, new Dictionary<string, object> { { "id", Guid.NewGuid().ToString() }, { "path", "bundles/none" } });
        AssetBundleInfo next = Bundle("next");
        string calls = "";
        LoaderManager loader = LoaderManager.instance();
        int maxQueue = loader.maxQueue;
        // A limit of 1 makes the two loads run one after the other, which shows that a failure
        // does not stall the queue. The finally block puts the old limit back even if an assertion
        // throws.
        loader.maxQueue = 1;
        try
        {
            loader.loadInfo(missing, i => calls += "missing ", i => calls += "error ");
            loader.loadInfo(next, i => calls += "next", i => calls += "next failed");
            Host.Frames(1);
            // After one frame only the failed load's error callback has run, and its success
            // callback never does.
            Assert.Equal("error ", calls);
            Host.Frames(1);
        }
        finally
        {
            loader.maxQueue = maxQueue;
        }

        Assert.Equal("error next", calls);
    }

    [Fact]
    public void AResourceBagCompletesOnlyWhenAllItsResourcesLoaded()
    {
        Setup();
        AssetBundleInfo loaded = Bundle("a");
        // "a" is loaded before the bag exists, so the bag starts with one resource already done.
        LoaderManager.instance().loadInfo(loaded, i => { });
        Host.Frames(2);
        ResourceBag bag = new ResourceBag();
        int completed = 0;
        bag.mLoadedCompleteHandler = b => completed++;

        bag.addResource(loaded, 1);
        bag.addResource(Bundle("b"), 1);
        bag.addResource(Bundle("c"), 1);
        // Even with one resource ready, closing the bag does not complete it synchronously;
        // completion fires exactly once, after b and c load.
        bag.CreateEnd();
        Assert.Equal(0, completed);
        Host.Frames(2);

        Assert.Equal(1, completed);
        Assert.All(bag.mCollectAssets, info => Assert.True(info.isLoaded));
    }

    [Fact]
    public void AFailedLoadStillCompletesItsBagAndCanBeAskedForAgain()
    {
        Setup();
        AssetBundleInfo info = Bundle("late");
        string file = Path.Combine(Host.persistentDataPath, info.path);
        // The bytes are kept so the file can be restored after the deliberate failure.
        byte[] bytes = File.ReadAllBytes(file);
        File.Delete(file);
        ResourceBag bag = new ResourceBag();
        int completed = 0;
        bag.mLoadedCompleteHandler = b => completed++;

        bag.addResource(info, 1);
        bag.CreateEnd();
        Host.Frames(2);
        // A failed load still counts toward its bag's completion, but the info stays unloaded.
        Assert.Equal((1, false), (completed, info.isLoaded));

        File.WriteAllBytes(file, bytes);
        var got = new List<ResourceInfo>();
        // The same info loads normally once the file is back, so a failure does not leave it
        // stuck.
        LoaderManager.instance().loadInfo(info, got.Add);
        Host.Frames(2);
        Assert.Equal(new[] { info }, got);
    }

    [Fact]
    public void ABytesFileComesBackAsItWasWritten()
    {
        Setup();
        string id = Guid.NewGuid().ToString("N");
        Directory.CreateDirectory(Host.persistentDataPath);
        // Written raw, without Bundle's encryption; info.bytes must come back identical.
        File.WriteAllBytes(Path.Combine(Host.persistentDataPath, id), new byte[] { 1, 2, 3 });
        var info = (BytesInfo)FileType.getInfoByType(3, new Dictionary<string, object> { { "id", id }, { "path", id } });

        LoaderManager.instance().loadInfo(info, i => { });
        Host.Frames(2);

        Assert.Equal(new byte[] { 1, 2, 3 }, info.bytes);
    }

    /// <summary>
    /// The non-ASCII character checks that multi-byte UTF-8 survives. The byte overload must turn
    /// the UTF-8 of the sealed string back into the plaintext's UTF-8.
    /// </summary>
    [Fact]
    public void DesDecryptGivesBackWhatDesEncryptMadeWithTheSameKey()
    {
        string text = "{\"level\": 3, \"name\": \"鱼\"}";
        string sealedText = RunTimeEncrypt.DesEncrypt(text, "k3y-2024");

        Assert.DoesNotContain("level", sealedText);
        Assert.Equal(text, RunTimeEncrypt.DesDecrypt(sealedText, "k3y-2024"));
        Assert.Equal(Encoding.UTF8.GetBytes(text), RunTimeEncrypt.DesDecrypt(Encoding.UTF8.GetBytes(sealedText), "k3y-2024"));
    }
}
