using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The start as a player at a screen: joystick mode chosen in the settings, a drag on the joystick drives the
// car in an entertainment 1v1 and show says where it is; a sprint aims at no dead car
[Collection("MyNetWork")]
public class StartTests : GameTest
{
    public StartTests(GameServerFixture fixture) : base(fixture) { }

    static void Do(string command) { Player.Command(command, Console.Out); }

    // a new player, the control pattern switched to the joystick, in a battle that has begun; the AI car
    // (this client reports its deaths) is dead
    static void JoystickBattle()
    {
        if (Logic != null && Logic.bGameBegin) return;
        NewPlayer("Driver", () => Shown("setupbtn"));
        Do("wait 1");
        Click("setupbtn");
        Frames(() => Shown("PatternSwitchoverBtn"));
        Click("PatternSwitchoverBtn");
        Assert.Equal(OperationType.Joystick, Me.gOperationType);
        Click("btnBack");
        OneOnOne();
        Logic.GetCars().Single(c => c != Logic.CarOwner).OnSendCarDie(Me.playerID);
        Frames(() => Logic.GetCars().All(c => c.CarData.entity.activeSelf != c.m_CarDeath));
        Do("wait 2");
    }

    [Fact]
    public void JoystickDragDrivesTheCarAndShowSaysWhere()
    {
        JoystickBattle();
        Transform car = Logic.CarOwner.CarData.entity.transform;
        float heading = car.eulerAngles.y;
        Do("drag easyTouchZone 100 0 0.5");
        Assert.InRange(Mathf.DeltaAngle(heading, car.eulerAngles.y), 10f, 180f);
        Vector3 from = car.position;
        Do("drag easyTouchZone 0 100 1");
        Assert.True(Vector3.Dot(car.position - from, car.forward) > 3);
        Assert.Contains(string.Format(CultureInfo.InvariantCulture, "\n{0} @{1:0.0},{2:0.0} h{3:0}\n",
            Me.playerID, car.position.x, car.position.z, car.eulerAngles.y), "\n" + Player.Show());
    }

    [Fact]
    public void SprintTurnsToNoDeadCar()
    {
        JoystickBattle();
        CarEventLogic me = Logic.CarOwner, ai = Logic.GetCars().Single(c => c != me);
        Assert.True(ai.m_CarDeath && !ai.CarData.entity.activeSelf);
        // the wreck 5 ahead, 30 degrees left of the nose: within the sprint's cone and range
        me.m_CarBehaviour.SetGuideObjPosition(ai.CarData.entity.transform.position - new Vector3(5, 0, 0), 120);
        Do("key W");
        Do("wait 1");
        Assert.InRange(Mathf.DeltaAngle(120, me.CarData.entity.transform.eulerAngles.y), -3f, 3f);
    }
}
