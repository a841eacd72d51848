/*
 * Plays level1 through the test engine's held and pressed input actions. It checks the player's
 * movement, facing, animator parameters, FMOD sound events, gamepad rumble and particle effects.
 * Every test starts from Play.NewGame, so the player stands still at y 1 on level1's grass. Small
 * helpers build trigger or solid boxes, rocks and switches beside the player, and read its
 * animator and the last recorded sound. Input is either held across Engine.Run spans or tapped for
 * a single tick.
 */
using System.Collections.Generic;
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>Player control on level1: move, look, jump and land, push and pull, use, steps, rain.</summary>
public class PlayerTests
{
    /// <summary>
    /// The player's animator is reached through its platformer controller.
    /// </summary>
    static Animator Anim(actorObject p)
    {
        return p.platformerController.m_Anim;
    }

    /// <summary>
    /// A one-frame press: the action is pressed for exactly one tick, then released.
    /// </summary>
    static void Tap(string action)
    {
        Engine.Press(action);
        Engine.Tick();
        Engine.Release(action);
    }

    /// <summary>
    /// Builds a box at a position, solid or trigger. Callers set the layer themselves when the box
    /// must count as ground.
    /// </summary>
    static GameObject Box(string name, string tag, Vector3 position, Vector2 size, bool trigger)
    {
        var go = Scenes.Make(name, null);
        go.tag = tag;
        go.transform.position = position;
        var box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    static IEnumerable<Transform> Leaves()
    {
        // Landing leaves are spawned objects found by name prefix, so counting them before and
        // after a jump shows whether a landing spawned one.
        return Object.FindObjectsOfType<Transform>().Where(t => t.name.StartsWith("fxJumpLandLeaves"));
    }

    static EventRecord LastSound(string path)
    {
        // Returns the last recorded FMOD event with that path, or null when none was recorded.
        return RuntimeManager.Instances.LastOrDefault(i => i.Path == path);
    }

    [Fact]
    public void StickMovesThePlayerOnTheGroundAndTheAnimatorFollows()
    {
        actorObject player = Play.NewGame();

        Engine.Hold("MoveHorizontal", new Vector2(1, 0));
        Engine.Run(1f);
        // Full deflection gives a top speed of 6. After one second the player has covered between
        // 4 and 6 units while accelerating.
        Assert.InRange(player.transform.position.x, 4f, 6f);
        Assert.Equal(1f, player.transform.position.y, 2);
        Assert.Equal(6f, player.GetComponent<Rigidbody2D>().velocity.x, 2);
        Assert.Equal(1f, Anim(player).GetFloat("hSpeed"));
        Assert.True(player.transform.localScale.x > 0);

        // Stick left and up: the player turns left (negative x scale), runs, and Look reports 1
        // for up.
        Engine.Hold("MoveHorizontal", new Vector2(-1, 1));
        Engine.Run(1f);
        Assert.True(player.transform.localScale.x < 0);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.x < -5f);
        Assert.Equal(1f, Anim(player).GetFloat("Look"));

        // Less than full deflection neither moves nor looks: the player brakes to a stop.
        Engine.Hold("MoveHorizontal", new Vector2(-0.8f, 0.8f));
        Engine.Run(1f);
        // The position is sampled, then sampled again half a second later; equal to three places
        // means the player has stopped.
        float x = player.transform.position.x;
        Engine.Run(0.5f);
        Assert.Equal(x, player.transform.position.x, 3);
        Assert.Equal(0f, Anim(player).GetFloat("hSpeed"));
        Assert.Equal(0f, Anim(player).GetFloat("Look"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void JumpLeavesTheGroundAndLandsWithSoundAndLeaves()
    {
        actorObject player = Play.NewGame();
        Engine.Run(0.5f);
        int landings = Leaves().Count();

        Tap("Jump");
        float top = 0f;
        bool left = false;
        // 90 ticks are 1.5 s, long enough to rise, fall and land.
        for (int i = 0; i < 90; i++)
        {
            if (i == 15)
                Tap("Jump"); // no second jump in the air
            Engine.Tick();
            // top tracks the highest y reached, and left records whether Ground ever went false.
            top = Mathf.Max(top, player.transform.position.y);
            left |= !Anim(player).GetBool("Ground");
        }
        Assert.True(left);
        Assert.NotNull(LastSound("event:/sfx/player/sfx_player_jump"));
        // The apex is expected 1.3 to 1.7 above the standing height of 1.
        Assert.InRange(top - 1f, 1.3f, 1.7f);
        Assert.Equal(1f, player.transform.position.y, 2);
        Assert.True(player.IsGrounded());
        Assert.True(Anim(player).GetBool("Ground"));
        EventRecord fall = LastSound("event:/sfx/player/sfx_player_fall");
        Assert.Equal((float)TerrainType.Grass, fall.Parameters["GroundType"]);
        // Exactly one new leaf effect is spawned, near ground level.
        Assert.Equal(landings + 1, Leaves().Count());
        Assert.InRange(Leaves().Last().position.y, 0f, 0.5f);
        // A short jump does not rumble.
        Assert.Equal(0f, Gamepad.current.highFrequency);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LongerFallsRumbleTheGamepadHarderForAMoment()
    {
        actorObject player = Play.NewGame();
        // Each pair is a drop height and the expected high-frequency rumble; the low frequency is
        // expected at half of it.
        foreach (var (height, force) in new[] { (20f, 0.5f), (110f, 1f) })
        {
            player.transform.position = new Vector3(0, height, 0);
            float felt = 0f;
            // Ticks until any rumble is felt, for at most 300 ticks, which is five seconds.
            for (int i = 0; i < 300 && felt == 0f; i++)
            {
                Engine.Tick();
                felt = Gamepad.current.highFrequency;
            }
            Assert.Equal(force, felt);
            Assert.Equal(force / 2f, Gamepad.current.lowFrequency);
            // One second later the rumble has stopped again.
            Engine.Run(1f);
            Assert.Equal(0f, Gamepad.current.highFrequency);
        }
        Assert.Empty(Engine.Exceptions);
    }

    static Rock MakeRock(float x)
    {
        // A rock of mass 4 resting at y 0.5, with dust particles on each side.
        var go = Scenes.Make("Rock", null, typeof(Rigidbody2D), typeof(CapsuleCollider2D));
        go.tag = "Rock";
        go.transform.position = new Vector3(x, 0.5f, 0);
        go.GetComponent<Rigidbody2D>().mass = 4;
        var rock = go.AddComponent<Rock>();
        // m_WhatIsGround is set by name through Scenes.Set to the Terrain layer mask, the same
        // mask the crate below uses.
        Scenes.Set(rock, "m_WhatIsGround", (LayerMask)LayerMask.GetMask("Terrain"));
        rock.leftAnim = Scenes.Make("dustLeft", go.transform).AddComponent<ParticleSystem>();
        rock.rightAnim = Scenes.Make("dustRight", go.transform).AddComponent<ParticleSystem>();
        return rock;
    }

    [Fact]
    public void HoldingUseBesideARockPullsItAlong()
    {
        actorObject player = Play.NewGame();
        // The rock sits 1.2 to the player's right, close enough to grab.
        Rock rock = MakeRock(1.2f);
        var character = player.platformerController;
        Engine.Run(0.2f);

        Engine.Press("Use");
        Engine.Hold("MoveHorizontal", new Vector2(-1, 0));
        Engine.Run(1f);
        Assert.True(player.transform.position.x < -2f);
        // The rock keeps its 1.2 offset from the player, compared to zero decimal places.
        Assert.Equal(player.transform.position.x + 1.2f, rock.transform.position.x, 0);
        Assert.True(Anim(player).GetBool("Pulling"));
        // While pulling backwards the player keeps facing right, toward the rock.
        Assert.True(player.transform.localScale.x > 0);
        // While dragged, the rock uses the controller's frictionless material, the dragging sound
        // plays, and the dust on the side it moves toward plays.
        Assert.Same(character.NoFrictionMat, rock.GetComponent<CapsuleCollider2D>().sharedMaterial);
        Assert.Equal(FMOD.Studio.PLAYBACK_STATE.PLAYING, LastSound("event:/sfx/object/sfx_object_rockdragging").State);
        Assert.True(rock.leftAnim.isPlaying);

        // Let go of Use: the player turns away and the rock slides to a halt, its friction back.
        Engine.Release("Use");
        // Two seconds to slide and stop, then half a second more to confirm the rock no longer
        // moves.
        Engine.Run(2f);
        float rockX = rock.transform.position.x;
        Engine.Run(0.5f);
        Assert.Equal(rockX, rock.transform.position.x, 3);
        // The stick is still held left, so without Use the player now faces left.
        Assert.True(player.transform.localScale.x < 0);
        Assert.False(Anim(player).GetBool("Pulling"));
        Assert.Same(character.FrictionMat, rock.GetComponent<CapsuleCollider2D>().sharedMaterial);
        Assert.Equal(FMOD.Studio.PLAYBACK_STATE.STOPPED, LastSound("event:/sfx/object/sfx_object_rockdragging").State);
        Assert.False(rock.leftAnim.isPlaying);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WalkingIntoARockPushesIt()
    {
        actorObject player = Play.NewGame();
        Rock rock = MakeRock(2f);
        Engine.Hold("MoveHorizontal", new Vector2(1, 0));
        Engine.Run(1.5f);
        // Walking right from the start pushes the rock, which began at x 2, past x 3.
        Assert.True(rock.transform.position.x > 3f);
        Assert.True(Anim(player).GetBool("Pushing"));
        Assert.False(Anim(player).GetBool("Pulling"));
        Assert.True(rock.rightAnim.isPlaying);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PlayerMadeKinematicHangsAndStandsOnTheGroundWhenPhysicsReturns()
    {
        actorObject player = Play.NewGame();
        Engine.Run(0.2f);
        // Once kinematic, gravity no longer moves the player, so the move to y 3 holds.
        player.SetKinematic(true);
        player.transform.position = new Vector3(0, 3, 0);
        Engine.Run(0.5f);
        Assert.Equal(3f, player.transform.position.y, 2);

        // With physics back, the player falls to the standing height of 1.
        player.SetKinematic(false);
        Engine.Run(1f);
        Assert.Equal(1f, player.transform.position.y, 2);
        Assert.True(player.IsGrounded());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AGroundedObjectThatFallsTakesTheGroundItLandsOnAsItsParent()
    {
        Play.NewGame();
        GameObject crate = Scenes.Make("Crate", null, typeof(Rigidbody2D));
        crate.transform.position = new Vector3(4, 4, 0);
        // A 1×2 capsule, so its centre rests at y 1 once it stands on the ground.
        crate.AddComponent<CapsuleCollider2D>().size = new Vector2(1, 2);
        Scenes.Set(crate.AddComponent<objGrounder>(), "m_WhatIsGround", (LayerMask)LayerMask.GetMask("Terrain"));
        Engine.Run(0.1f);
        // After 0.1 s the crate is still falling from y 4, so it has no parent yet.
        Assert.Null(crate.transform.parent);

        Engine.Run(1.5f);
        Assert.Equal(1f, crate.transform.position.y, 2);
        // Once landed, it is parented to the object named Ground that it stands on.
        Assert.Equal("Ground", crate.transform.parent?.name);
        Assert.Empty(Engine.Exceptions);
    }

    static GameObject MakeSwitch(string tag, out GameObject lamp)
    {
        // A 1×1 trigger at (0.5, 1), overlapping the standing player, that acts only on Use.
        GameObject sw = Box("Switch", tag, new Vector3(0.5f, 1, 0), Vector2.one, true);
        var activator = sw.AddComponent<ItemActivator>();
        activator.ActivateOnlyWhenPressUse = true;
        lamp = Scenes.Make("Lamp", null);
        lamp.SetActive(false);
        // The lamp starts inactive, and each Use flips it.
        activator.ObjectsToEnable = new[] { lamp };
        return sw;
    }

    [Fact]
    public void UseBesideASwitchTogglesWhatItControls()
    {
        Play.NewGame();
        MakeSwitch("ItemActivator", out GameObject lamp);
        Engine.Run(0.2f);
        Tap("Use");
        // One more tick lets the activator apply the toggle.
        Engine.Tick();
        Assert.True(lamp.activeSelf);
        Tap("Use");
        Engine.Tick();
        Assert.False(lamp.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void InTheAirOnlyMomentumSwitchesAnswerUse()
    {
        // Each case pairs the switch's tag with whether a Use in mid-air should work.
        foreach (var (tag, works) in new[] { ("ItemActivator", false), ("Momentum", true) })
        {
            actorObject player = Play.NewGame();
            GameObject sw = MakeSwitch(tag, out GameObject lamp);
            Engine.Run(0.2f);
            Tap("Jump");
            Engine.Run(0.15f);
            // The switch is moved onto the airborne player, so only its tag differs between the
            // two cases.
            sw.transform.position = player.transform.position;
            Assert.False(player.IsGrounded());
            Tap("Use");
            Engine.Tick();
            Assert.Equal(works, lamp.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void StepsAndLandingsSoundByTheGroundUnderfoot()
    {
        actorObject player = Play.NewGame();
        GameObject body = Anim(player).gameObject;
        const string steps = "event:/sfx/player/sfx_player_footsteps";
        Engine.Run(0.2f);
        // Step is the animation event the walk cycle would send; it plays a footstep carrying the
        // ground type underfoot.
        body.SendMessage("Step");
        Assert.Equal((float)TerrainType.Grass, LastSound(steps).Parameters["GroundType"]);

        // Planks on the Terrain layer at x 5, with their top at y 0.1, tagged as wood ground.
        Box("Planks", "Ground_Wood", new Vector3(5, -0.4f, 0), new Vector2(2, 1), false).layer = LayerMask.NameToLayer("Terrain");
        // Dropped from y 3 onto the planks, the player lands on wood.
        player.transform.position = new Vector3(5, 3, 0);
        Engine.Run(0.5f);
        body.SendMessage("Step");
        Assert.Equal((float)TerrainType.Wood, LastSound(steps).Parameters["GroundType"]);
        Assert.Equal((float)TerrainType.Wood, LastSound("event:/sfx/player/sfx_player_fall").Parameters["GroundType"]);
        // A wood landing spawns smoke, and exactly one smoke effect exists.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("fxJumpLandSmoke"));

        // No step while nothing is underfoot.
        int count = RuntimeManager.Instances.Count(i => i.Path == steps);
        // Far above everything, after one tick to leave the planks, nothing is underfoot.
        player.transform.position = new Vector3(20, 30, 0);
        Engine.Tick();
        body.SendMessage("Step");
        Assert.Equal(count, RuntimeManager.Instances.Count(i => i.Path == steps));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StandingInRainWetsThePlayerAndDropsFallWhileAirborne()
    {
        actorObject player = Play.NewGame();
        var character = player.platformerController;
        // A 6×6 rain trigger centred at (0, 3) covers the standing player.
        Box("Rain", "Rain", new Vector3(0, 3, 0), new Vector2(6, 6), true);
        Engine.Run(1.2f);
        Assert.True(character.PlayerMat.GetFloat("_WetFactor") >= 1f);
        // Drops fall only while the player is airborne, so none play while standing.
        Assert.False(character.fxRainDrops.isPlaying);

        Tap("Jump");
        Engine.Run(0.2f);
        Assert.True(character.fxRainDrops.isPlaying);
        Engine.Run(1f);
        // After landing, the drops stop.
        Assert.False(character.fxRainDrops.isPlaying);

        // Out of the rain the player dries ten times slower and snaps dry at 0.2.
        Engine.Hold("MoveHorizontal", new Vector2(1, 0));
        // Walks right for 1.5 s, out past the rain's right edge at x 3, then stands still.
        Engine.Run(1.5f);
        Engine.Hold("MoveHorizontal", Vector2.zero);
        Engine.Run(2f);
        // Two seconds out of the rain leave the wet factor between 0.6 and 0.9.
        Assert.InRange(character.PlayerMat.GetFloat("_WetFactor"), 0.6f, 0.9f);
        Engine.Run(6f);
        // Six more seconds pass the 0.2 snap point, so the factor reads exactly 0.
        Assert.Equal(0f, character.PlayerMat.GetFloat("_WetFactor"));
        Assert.Empty(Engine.Exceptions);
    }
}
