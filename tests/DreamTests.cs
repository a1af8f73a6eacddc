/*
 * Checks the dream scenery reached from the Nexus: code buttons that reveal a secret door, a
 * teleporter with a scrolling background, moving and timed props, and a shadow that fades.
 * EnterScenery gives every scenery test the same starting state, after a work day and sleep, by
 * going through the Nexus door. Each test then moves the player with GoTo or scripted steps and
 * asserts on objects found by name through Seen. The last test needs no scene and builds a text
 * input field directly.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class DreamTests : Play
{
    /// <summary>Into the Nexus, then through its open door into the dream scenery.</summary>
    static void EnterScenery()
    {
        WorkAndSleep();
        // The wait after the Jump press lets the scenery scene load before callers look up its
        // objects.
        Do("press Jump", "wait 1");
    }

    [Fact]
    public void CodeButtonsFlipOnTouchAndTheRightCodeShowsTheSecretDoor()
    {
        EnterScenery();
        // The assertions below depend on FindObjectsOfType returning the buttons in the order the
        // code is read.
        var buttons = Object.FindObjectsOfType<CodeBtn>();
        GoTo(0, -3);
        GoTo(3, -3);
        // Touching the button at (0,-3) and then going to (3,-3) leaves only the first button at
        // One, with the "on" sprite.
        Assert.Equal(new[] { CodeState.One, CodeState.Zero, CodeState.Zero }, buttons.Select(b => b.state));
        Assert.Equal("on", buttons[0].GetComponent<SpriteRenderer>().sprite.name);
        Assert.Null(Seen("SecretDoor"));
        GoTo(5, -3);
        // The third touch at (5,-3) completes the right code, and only then does the secret door
        // appear.
        Assert.NotNull(Seen("SecretDoor"));
        GoTo(5, 0);
        Assert.Null(Seen("Revealed"));
        GoTo(-3, 0);
        // Standing at (5,0) is not enough; the revealed object shows only once the player reaches
        // (-3,0).
        Assert.NotNull(Seen("Revealed"));
    }

    [Fact]
    public void ATeleporterJumpsThePlayerWithoutSendingThemBackAndTheBackgroundStaysContinuous()
    {
        EnterScenery();
        var background = Seen<SpriteRenderer>("ScrollingBackground").material;
        GoTo(8.5f, 0);
        var before = background.mainTextureOffset;
        GoTo(9.5f, 0);
        Do("wait 30");
        // After the teleporter the player ends up near y = 20 rather than back at the start.
        Assert.Equal(20, PlayerAt.y, 1);
        // The background stays one unit behind the player in z, so it follows through the jump.
        Assert.Equal(PlayerAt + Vector3.forward, Seen("ScrollingBackground").transform.position);
        // One world unit walked in x, from 8.5 to 9.5, moves the texture offset by 1 × 0.5 / 32 =
        // 0.015625. The y offset stays unchanged even though the jump covers about 20 units.
        Assert.Equal(before.x + 1 * .5f / 32, background.mainTextureOffset.x, 2);
        Assert.Equal(before.y, background.mainTextureOffset.y, 3);
    }

    [Fact]
    public void DreamSceneryMoves()
    {
        EnterScenery();
        Transform At(string name) => Seen(name).transform;
        var car = At("Car").position.x;
        var spin = At("Spin").rotation.eulerAngles.z;
        var eye = At("FollowEye").rotation.eulerAngles.z;
        Assert.Equal(new Vector3(4, -4), At("ShortcutMask").position);
        Assert.Contains(Seen<SpriteRenderer>("RandomImage").sprite.name, new[] { "painting", "portrait", "landscape" });
        var bits = At("RandomBackground").children;
        (bits[0].GetComponent<Rigidbody2D>().velocity, bits[1].GetComponent<Rigidbody2D>().velocity) = (new Vector2(-6, -6), new Vector2(6, 6));
        var grid = Seen<Tilemap>("FaceGrid");
        Assert.Contains(grid.GetTile(new Vector3Int(29, 49, 0)).name, new[] { "face", "smile" });
        // The face grid has a tile at (29, 49) but none at (30, 0).
        Assert.Null(grid.GetTile(new Vector3Int(30, 0, 0)));
        Do("wait 30");
        Assert.Equal(car + 2.5f, At("Car").position.x, 1);
        Assert.Equal((spin + 180) % 360, At("Spin").rotation.eulerAngles.z, 0);
        // Over 30 waits the car moves 2.5 units, Spin turns 180° and the eye turns −45°. The
        // modulo handles wraparound past 360.
        Assert.Equal((eye - 45 + 360) % 360, At("FollowEye").rotation.eulerAngles.z, 0);
        Assert.Equal(0.5f, Vector3.Distance(At("ShortcutMask").position, new Vector3(4, -4)), 1);
        Assert.Equal(1, Seen<SpriteRenderer>("ChangeOrder").sortingOrder);
        Do("wait 120");
        var toPlayer = PlayerAt - At("FollowEye").position;
        // After the longer wait the eye's right axis points at the player within 0.01.
        Assert.True(Vector3.Distance(At("FollowEye").rotation * Vector3.right, toPlayer / toPlayer.magnitude) < 0.01f);
        Do("wait 240");
        var teeth = Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.name == "tooth(Clone)").ToList();
        Assert.Equal(2, teeth.Count);
        Assert.All(teeth, t => Assert.Equal(PlayerAt.x, t.transform.position.x));
        // The car stays short of car + 5, so it does not keep moving at its early rate for all 390
        // waits.
        Assert.True(At("Car").position.x < car + 5);
        Assert.Equal(3, bits.Count);
        Assert.All(bits, b =>
        {
            Assert.InRange(b.localPosition.x, -10.1f, 10.1f);
            Assert.InRange(b.localPosition.y, -10.1f, 10.1f);
        });
        Do("walk 1 0 30");
        var shadow = Seen<SpriteRenderer>("ShadowMonster");
        // Walking right brings the shadow monster into view, and five steps back to the left make
        // it fully transparent again.
        Assert.True(shadow.color.a > 0);
        GoTo(0, 6);
        // Standing at (0,6) raises ChangeOrder's sorting order from 1 to 5.
        Assert.Equal(5, Seen<SpriteRenderer>("ChangeOrder").sortingOrder);
        Do("walk -1 0 5");
        Assert.Equal(0, shadow.color.a);
    }

    [Fact]
    public void InputValidatorsFilterTypedKeys()
    {
        var field = new GameObject("Field").AddComponent<TMP_InputField>();
        field.inputValidator = ScriptableObject.CreateInstance<TMP_DigitValidator>();
        foreach (var key in "4a2 7")
            field.Type(key);
        // The digit validator drops "a" and the space, leaving "427".
        Assert.Equal("427", field.text);
        (field.text, field.inputValidator) = ("", ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>());
        foreach (var key in "123x4567890")
            field.Type(key);
        // The phone validator drops "x" and formats ten digits as "(123) 456-7890".
        Assert.Equal("(123) 456-7890", field.text);
    }
}
