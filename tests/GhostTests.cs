/*
 * Drives single-player games through the Engine tick loop to check checkpoint activation, per-step
 * input recording, death and respawn, and the ghost that replays a recorded life. Small builders
 * place checkpoints and thorn hazards at (x, 1) as trigger boxes. The helpers that advance time do
 * so in 0.02 second ticks, so one recorded entry and one replayed step match one tick. LiveAndDie
 * is the shared scenario: it records a life from a checkpoint to a death and returns the
 * positions, which later tests compare with the ghost's path or its lifetime. Each test ends by
 * asserting that the engine logged no exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using FMODUnity;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>Checkpoints, death, respawn and the ghosts that replay a recorded life.</summary>
public class GhostTests
{
    /// <summary>
    /// Builds a checkpoint whose name and tag are both the given tag, centred at (x, 1) with a
    /// width by 2 trigger box. The Animator is wired as anim because the tests read its "active"
    /// bool to see whether the checkpoint is on, and ghost sets ActivateGhost.
    /// </summary>
    static Checkpoint MakeCheckpoint(string tag, float x, float width, bool ghost)
    {
        var go = Scenes.Make(tag, null, typeof(Animator), typeof(CinemachineImpulseSource));
        go.tag = tag;
        go.transform.position = new Vector3(x, 1, 0);
        var box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(width, 2);
        var cp = go.AddComponent<Checkpoint>();
        cp.anim = go.GetComponent<Animator>();
        cp.ActivateGhost = ghost;
        return cp;
    }

    /// <summary>
    /// Places a thorn trigger tagged "Hazard" at (x, 1), the same height as the checkpoints, so a
    /// player walking along that line runs into it.
    /// </summary>
    static GameObject Hazard(float x)
    {
        var go = Scenes.Make("Thorns", null, typeof(BoxCollider2D));
        go.tag = "Hazard";
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        go.transform.position = new Vector3(x, 1, 0);
        return go;
    }

    /// <summary>
    /// Holds the action for exactly one 0.02 second tick, so a tap costs the same single step as a
    /// plain Engine.Tick; LiveAndDie relies on this to keep one path entry per step.
    /// </summary>
    static void Tap(string action)
    {
        Engine.Press(action);
        Engine.Tick(0.02f);
        Engine.Release(action);
    }

    /// <summary>
    /// Only sets the stick; nothing moves until time is ticked, and Hold(0) releases it.
    /// </summary>
    static void Hold(float x) => Engine.Hold("MoveHorizontal", new Vector2(x, 0));

    /// <summary>
    /// Caps the wait at 2000 ticks, 40 simulated seconds, then asserts the condition again so a
    /// wait that never ends fails the test instead of passing.
    /// </summary>
    static void StepUntil(System.Func<bool> done)
    {
        for (int i = 0; i < 2000 && !done(); i++)
            Engine.Tick(0.02f);
        Assert.True(done());
    }

    /// <summary>
    /// Counts the entries the player's inputRecorder holds; the tests expect one per fixed step
    /// since the last checkpoint reset.
    /// </summary>
    static int RecordCount(actorObject actor) => actor.GetComponent<inputRecorder>().getAllInputRecords().Count;

    static GameObject[] Ghosts() => GameObject.FindGameObjectsWithTag("PlayerGhost");

    /// <summary>
    /// Walks right into the ghost checkpoint, turns back left (jumping after 40 steps) into the thorns
    /// and returns the player's position on each fixed step from the checkpoint to the death.
    /// </summary>
    static List<Vector3> LiveAndDie(actorObject player, Checkpoint cp)
    {
        Hold(1);
        // Walking right until the animator reports active makes the recording start at the
        // checkpoint.
        StepUntil(() => cp.anim.GetBool("active"));
        Hold(-1);
        var path = new List<Vector3>();
        // Each iteration advances exactly one tick while the player is Playing and stores the
        // position after it, including the tick of the death, so path.Count is the number of steps
        // in the life.
        for (int i = 0; player.currentState == PlayerState.Playing; i++)
        {
            // Step 40, 0.8 seconds after turning, taps Jump; Tap's own tick replaces the plain
            // tick, so the step count is unchanged.
            if (i == 40)
                Tap("Jump");
            else
                Engine.Tick(0.02f);
            path.Add(player.transform.position);
        }
        // Releasing the stick keeps the respawned player from walking off the checkpoint.
        Hold(0);
        return path;
    }

    [Fact]
    public void TouchingACheckpointActivatesItAndRecordsEachFixedStep()
    {
        actorObject player = Play.NewGame(1);
        // The first is tagged "Checkpoint" with ghosts on, the second "CheckpointGhost" with them
        // off, four units further right.
        Checkpoint first = MakeCheckpoint("Checkpoint", 3, 1, true);
        Checkpoint second = MakeCheckpoint("CheckpointGhost", 7, 1, false);

        Hold(1);
        StepUntil(() => first.anim.GetBool("active"));
        // Touching the first creates the checkpoint event with its "type" parameter at 1; the
        // second, below, creates it with 0.
        Assert.Contains(RuntimeManager.Instances, e => e.Path == "event:/sfx/object/sfx_object_checkpoint" && e.Parameters["type"] == 1);
        int before = RecordCount(player);
        // Ten ticks must add exactly ten records, one per fixed step.
        for (int i = 0; i < 10; i++)
            Engine.Tick(0.02f);
        Assert.Equal(before + 10, RecordCount(player));

        // Reaching the second checkpoint turns the first off and empties the recording, so
        // recording restarts from the newest checkpoint.
        StepUntil(() => second.anim.GetBool("active"));
        Assert.False(first.anim.GetBool("active"));
        Assert.Contains(RuntimeManager.Instances, e => e.Path == "event:/sfx/object/sfx_object_checkpoint" && e.Parameters["type"] == 0);
        Assert.Equal(0, RecordCount(player));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HazardSendsThePlayerBackToTheCheckpointForANewLife()
    {
        actorObject player = Play.NewGame(1);
        // ActivateGhost is false, so the death below must leave no ghost.
        Checkpoint cp = MakeCheckpoint("Checkpoint", 2, 1, false);
        GameObject door = Scenes.Make("Door", null);
        // The lever starts active with the door in ObjectsToEnable and is listed in
        // ActivatorsToReset, so the death is expected to hide the door again.
        var lever = Scenes.Make("Lever", null).AddComponent<ItemActivator>();
        lever.StartActive = true;
        lever.ObjectsToEnable = new[] { door };
        cp.ActivatorsToReset = new[] { lever };
        // Thorns at x = 6 lie four units past the checkpoint, so walking right touches the
        // checkpoint first and then dies.
        Hazard(6);

        Hold(1);
        StepUntil(() => player.currentState == PlayerState.Respawning);
        Hold(0);
        Assert.Equal(1, GameController.Instance.NumberOfDeath);
        // While respawning, the body is Static, the dying one-shot has played and the gamepad's
        // high-frequency motor reads 0.6.
        Assert.Equal(RigidbodyType2D.Static, player.GetComponent<Rigidbody2D>().bodyType);
        Assert.Contains(RuntimeManager.OneShots, e => e.Path == "event:/sfx/player/sfx_player_dying");
        Assert.Equal(0.6f, Gamepad.current.highFrequency);
        Assert.False(door.activeSelf);

        float x = player.transform.position.x;
        Engine.Tick(0.02f);
        // During Respawning the player is carried back: one 0.02 second tick shifts x by -0.2, ten
        // units per second, from the death near x = 6 toward the checkpoint at x = 2.
        Assert.Equal(x - 0.2f, player.transform.position.x, 3);
        StepUntil(() => player.currentState == PlayerState.Playing);
        // Respawn ends exactly on the checkpoint's position, with the body Dynamic again.
        Assert.Equal(cp.transform.position, player.transform.position);
        Assert.Equal(RigidbodyType2D.Dynamic, player.GetComponent<Rigidbody2D>().bodyType);
        Assert.Empty(Ghosts());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GhostReplaysTheRecordedWalkAndJumpThenDies()
    {
        actorObject player = Play.NewGame(1);
        // A 3-wide ghost checkpoint at x = 2, with thorns at x = -6 for LiveAndDie to turn back
        // into.
        Checkpoint cp = MakeCheckpoint("CheckpointGhost", 2, 3, true);
        GameObject thorns = Hazard(-6);
        List<Vector3> path = LiveAndDie(player, cp);
        Object.Destroy(thorns);

        StepUntil(() => Ghosts().Length == 1);
        GameObject ghost = Ghosts()[0];
        // The ghost is counted once by the GameController and drawn with the ghost material, while
        // the player already stands on the checkpoint.
        Assert.Equal(1, GameController.Instance.NumberOfGhostsCreated);
        Assert.Equal("GhostShader-mat", ghost.GetComponentInChildren<SpriteRenderer>().material.name);
        Assert.Equal(cp.transform.position, player.transform.position);
        // On each following tick the ghost must be within 0.05 of the player's recorded position
        // for the same step, so replay begins on the first tick after it is found and keeps the
        // recording's pace.
        foreach (Vector3 step in path)
        {
            Engine.Tick(0.02f);
            Assert.True(Vector3.Distance(step, ghost.transform.position) < 0.05f, step + " " + ghost.transform.position);
        }
        // The player starts at y = 1, so a peak above 2 shows that the jump at step 40 was
        // recorded and replayed.
        Assert.True(path.Max(p => p.y) > 2);

        // After the replay the ghost rests, with x unchanged over half a second, and a second
        // later the object is destroyed, which Unity's null comparison reports.
        Engine.Run(2f);
        float restX = ghost.transform.position.x;
        Engine.Run(0.5f);
        Assert.True(ghost != null);
        Assert.Equal(restX, ghost.transform.position.x, 3);
        Engine.Run(1f);
        Assert.True(ghost == null);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GhostOfAPlainCheckpointStartsWhereThePlayerTouchedIt()
    {
        actorObject player = Play.NewGame(1);
        // A plain "Checkpoint" with ghosts on; its 1-wide box spans x 2.5 to 3.5.
        MakeCheckpoint("Checkpoint", 3, 1, true);
        Hazard(7);
        Hold(1);
        StepUntil(() => player.currentState == PlayerState.Respawning);
        Hold(0);

        StepUntil(() => Ghosts().Length == 1);
        // The player walks in from the left, so the band 1.9 to 3 expects the ghost to start
        // around where it first overlapped the box.
        Assert.InRange(Ghosts()[0].transform.position.x, 1.9f, 3f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void UseAtTheGhostCheckpointRemovesThePlayersGhosts()
    {
        actorObject player = Play.NewGame(1);
        Checkpoint cp = MakeCheckpoint("CheckpointGhost", 2, 3, true);
        Hazard(-6);
        LiveAndDie(player, cp);
        // Waiting until the player is grounded matters, because Use in the air does not reset the
        // ghosts.
        StepUntil(() => Ghosts().Length == 1 && player.IsGrounded());

        // A grounded Use at the ghost checkpoint removes the ghost after one tick, fires one
        // camera impulse and plays the reset one-shot.
        Tap("Use");
        Engine.Tick(0.02f);
        Assert.Empty(Ghosts());
        Assert.Single(CinemachineImpulseManager.Events);
        Assert.Contains(RuntimeManager.OneShots, e => e.Path == "event:/sfx/object/sfx_object_checkpoint_reset");
        // The recording restarts, so at most the one step taken since the reset is held.
        Assert.True(RecordCount(player) <= 1);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SilentCheckpointMakesNoSoundAndReenteringItKeepsTheRecording()
    {
        actorObject player = Play.NewGame(1);
        Checkpoint cp = MakeCheckpoint("Checkpoint", 3, 1, true);
        // silent is set before any tick, so the first touch must not create the checkpoint event.
        cp.silent = true;

        Hold(1);
        StepUntil(() => cp.anim.GetBool("active"));
        Assert.DoesNotContain(RuntimeManager.Instances, e => e.Path == "event:/sfx/object/sfx_object_checkpoint");
        // The player walks on past x = 5, then turns back across the checkpoint; crossing an
        // already active checkpoint must keep adding records rather than emptying them.
        StepUntil(() => player.transform.position.x > 5);
        Hold(-1);
        int recorded = RecordCount(player);
        StepUntil(() => player.transform.position.x < 3);
        Assert.True(RecordCount(player) > recorded);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GhostIgnoresCheckpointsDiesOnHazardsAndSurvivesAnotherPlayersReset()
    {
        actorObject player = Play.NewGame(1);
        Checkpoint cp = MakeCheckpoint("CheckpointGhost", 2, 3, true);
        Hazard(-6);
        List<Vector3> path = LiveAndDie(player, cp);
        // Created after the life is recorded, at x = -2 between the checkpoint and the thorns, so
        // the ghost walks through it.
        Checkpoint onTheWay = MakeCheckpoint("Checkpoint", -2, 1, true);
        StepUntil(() => Ghosts().Length == 1);
        GameObject ghost = Ghosts()[0];
        // Time at spawn, used below to measure how long the ghost lives.
        float spawned = Time.time;

        // Use in the air does not reset the ghosts, nor does a grounded reset touch player 2's ghost.
        Tap("Jump");
        StepUntil(() => !player.IsGrounded());
        Tap("Use");
        Assert.Single(Ghosts());
        // Reassigning PlayerNum hands the ghost to another player, so the next grounded Use fires
        // its impulse but leaves this ghost.
        ghost.GetComponent<playerRecorder>().PlayerNum = 1;
        StepUntil(() => player.IsGrounded());
        Tap("Use");
        Engine.Tick(0.02f);
        Assert.Single(CinemachineImpulseManager.Events);
        Assert.Single(Ghosts());

        // The ghost dies on the thorns, and the checkpoint it crossed stays off.
        StepUntil(() => ghost == null);
        Assert.False(onTheWay.anim.GetBool("active"));
        // Its lifetime must match the recorded life of path.Count steps of 0.02 seconds within 0.1
        // seconds; for example, 150 steps give 2.9 to 3.1 seconds.
        Assert.InRange(Time.time - spawned, path.Count * 0.02f - 0.1f, path.Count * 0.02f + 0.1f);
        Assert.Empty(Engine.Exceptions);
    }
}
