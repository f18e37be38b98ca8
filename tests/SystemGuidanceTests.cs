using System;
using UnityEngine;
using Xunit;
using ZalviTix;

// The menu's system guidance (SystemGuidance table, UISystemGuidanceMgr) with guidance on, against the in-process server
[Collection("MyNetWork")]
public class SystemGuidanceTests : GameTest
{
    public SystemGuidanceTests(GameServerFixture fixture) : base(fixture) { }

    [Fact]
    public void AtLevelTwoTheGuidanceSavesItsStepsAndTheGarageLockLifts()
    {
        NewPlayer("Guided", () => Shown("lblplayername"));
        CommonDefines.bGuidance = true;
        NetRequest.Send_Command("exp 100");
        Frames(() => Me.level == 2);
        Assert.True(Shown("myCarLock"));
        // the guidance overlay comes with the menu: out to the settings and back
        Click("setupbtn");
        Frames(() => Shown("UISetupView(Clone)/btnBack"));
        Click("UISetupView(Clone)/btnBack");
        Frames(() => Shown("lblExplain") && Text("lblExplain") == "Tap Settings to set music, sound and controls.");
        Engine.Run(1);
        Click("setupbtn");
        Frames(() => Shown("UISetupView(Clone)/btnBack"));
        Engine.Run(1);   // a step moves on no sooner than 0.5 s after the last
        Click("UISetupView(Clone)/btnBack");
        Frames(() => Me.guidestep == 2 && Acc.Guide == 2 && Shown("lblplayername"));
        Assert.Equal(2, Me.guidestep);
        Assert.Equal(2, Acc.Guide);
        Assert.False(Shown("myCarLock"));
        Assert.True(Shown("MaterialsMallLock"));
    }
}
