/*
 * Boots the game from its base scene in two ways. Without the permission, the time fetch and the
 * ad setup still succeed and the permission scene follows. With the permission granted first, the
 * intro comes up, and its enter tap leaves Main alone on the stack.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void Boot_without_the_permission_fetches_the_time_inits_ads_and_asks_for_the_permission()
    {
        Boot();

        Assert.True(Singleton<TimeManager>.Instance.isSuccess);
        Assert.True(Day7ADLib.Instance.isInitSuccess);
        Assert.Equal("PermissionScene", Scenes);
    }

    [Fact]
    public void Boot_with_the_permission_goes_to_the_intro_and_entering_replaces_it_with_main()
    {
        Day7AdPlugin.AndroidInterface.requestPermission();
        Boot();
        Assert.Equal("Intro", Scenes);

        Tap("IntroManager", "EnterGame");

        Assert.Equal("Main", Scenes);
    }
}
