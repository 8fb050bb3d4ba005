/*
 * Plays the city through the login scene, Lua and raw server frames. Lua creates the player and
 * team and loads the city, and the joystick drags the captain, who stops when it is released. A
 * Lua walk to the shop reports arrival through a callback. Frames passed straight to
 * NetManager.HandleMsg then bring in another player and move him, and Frame builds those messages
 * byte by byte.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LuaInterface;
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class CityTests
{
    // a server frame: size, type, action, then the fields
    static byte[] Frame(ushort type, ushort action, params object[] fields)
    {
        // Two zero bytes hold the place of the size, which is written once the whole frame is
        // known.
        var bytes = new List<byte>(new byte[2]);
        bytes.AddRange(BitConverter.GetBytes(type));
        bytes.AddRange(BitConverter.GetBytes(action));
        // Each field is written by its runtime type: a long as 8 bytes, an int as 4 and a ushort
        // as 2. Any other field must be a byte array, or the cast throws.
        foreach (object field in fields)
        {
            if (field is long l) bytes.AddRange(BitConverter.GetBytes(l));
            else if (field is int i) bytes.AddRange(BitConverter.GetBytes(i));
            else if (field is ushort s) bytes.AddRange(BitConverter.GetBytes(s));
            else bytes.AddRange((byte[])field);
        }
        byte[] frame = bytes.ToArray();
        // The size counts the whole frame, these two bytes included: Frame(3, 2, 20002L, 60000, 0,
        // 20000) has 6 header bytes, 8 for the long and 3 × 4 for the ints, so 26.
        BitConverter.GetBytes((ushort)frame.Length).CopyTo(frame, 0);
        return frame;
    }

    // the city as Lua enters it after the login: the player, its heroes and team, then the scene; the joystick runs the
    // captain, it walks to a building and Lua hears of it, and another player that the server tells of appears and walks
    [Fact]
    public void TheCitysCaptainRunsByJoystickAndWalksToABuildingAndAnotherPlayerAppearsAndWalks()
    {
        FreshGame.ToLoginPanel("GameCityTests");
        LuaSystem.Instance().RunScript("PlayerUtility.CreatePlayer({uid=1, token='t', idservice=1, wbid=1, title=0, name='Ann', level=10, viplv=0})" +
            " LuaHelp.SetWarriors('{\"_warriors\":[{\"entry\":1}],\"_warriorsproperty\":[{\"HP\":500}]}') LuaHelp.SetTeam({1})" +
            " Scene.LoadScene(400001, function() end) CityWalk = {}");

        // The wait runs until the city is ready, its hero exists and the loading screen is gone.
        Assert.True(PlayerLoop.RunUntil(() => CityScript.IsCityReady() && CityWarriorController.warrior != null && !LoadingPanel.isLoading, 3000));
        Warrior hero = CityWarriorController.warrior;
        Assert.Equal(Player.mainPlayer.captainWarriorCard, hero.warriorCard);
        Assert.Same(hero, KofJoystickEvent.Instance.activeWarrior);

        Assert.True(PlayerLoop.RunUntil(() => KofJoystickEvent.IsShow(), 100));
        GameObject stick = GameObject.Find("_System/Joystick/Move_Turn_Joystick");
        // Dragging right for 30 steps and then releasing must leave the hero past x 2 and then
        // standing still for 10 steps.
        stick.SendMessage("OnDrag", new Vector2(1, 0));
        PlayerLoop.Run(30);
        stick.SendMessage("OnDrag", Vector2.zero);
        PlayerLoop.Step();
        Vector3 stopped = hero.transform.position;
        Assert.True(stopped.x > 2f);
        PlayerLoop.Run(10);
        Assert.Equal(stopped, hero.transform.position);

        LuaSystem.Instance().RunScript("LuaHelp.WalkTo(CityBuilding.FindWithBuildingName('shop').gameObject, function(building) CityWalk.arrived = building end)");
        GameObject shop = CityBuilding.FindWithBuildingName("shop").gameObject;
        LuaTable walk = LuaSystem.GetTable("CityWalk");
        Assert.True(PlayerLoop.RunUntil(() => walk["arrived"] != null, 2000));
        // The callback receives the building's GameObject, and the hero ends within 1 unit of it.
        Assert.Same(shop, walk["arrived"]);
        Assert.True((hero.transform.position - shop.transform.position).magnitude <= 1f);

        // The name field is a fixed 32 bytes, zero-padded after the UTF-8 text.
        byte[] name = new byte[32];
        Encoding.UTF8.GetBytes("Bob").CopyTo(name, 0);
        NetManager.Instance().HandleMsg(Frame(2, 1, 20002L, name, (ushort)5, (ushort)0, 10000, 0, 20000));
        NetManager.Instance().HandleMsg(Frame(2, 6, 20002L, 1, (ushort)1, (ushort)0, 0, 0, 0, (ushort)0, new byte[16]));
        PlayerWalkObject other = null;
        // The other player is looked up by id 20002 until his warrior has been spawned.
        Assert.True(PlayerLoop.RunUntil(() => PlayerWalkManager.Instance().GetPlayerWalkObject(20002L, ref other) && other.warrior != null, 2000));
        Assert.Equal(new Vector3(1, 0, 2), other.warrior.transform.position);

        // A later frame for the same id moves that warrior past x 5.
        NetManager.Instance().HandleMsg(Frame(3, 2, 20002L, 60000, 0, 20000));
        Assert.True(PlayerLoop.RunUntil(() => other.warrior.transform.position.x > 5f, 2000));
    }
}
