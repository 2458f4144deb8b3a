/*
 * Checks the state right after TestUtil.StartGame: registry entries found by name, four levels,
 * the first map bg_0, and the fish spawned 0.8 above the first revive point.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheStartLoadsTheRegistryTheUISceneAndSpawnsTheFishAboveTheFirstRevivePoint()
    {
        ball fish = TestUtil.StartGame();

        Assert.True(ResourceManager.hasInfoByName("uigamescene"));
        Assert.True(ResourceManager.hasInfoByName("1001"));
        Assert.Equal(4, LoadLevel.Instance.maxIndex);
        Assert.Equal("bg_0", Map.Instance.name);
        Assert.Equal(new Vector3(0, 0.5f, 0), Map.Instance.revives[0]);
        Assert.Equal(new Vector3(0, 1.3f, 0), fish.transform.position);
    }
}
