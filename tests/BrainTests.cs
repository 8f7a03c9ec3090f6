/*
 * Each test builds a brain scene, advances the host a set number of steps and checks which
 * influence script every Brain has put in choosenScript. It also checks what that script did to
 * the body, agent or target. The SmartBrain test instead captures the log while the scene is built
 * and run, then checks the sequence order and the values f_callSequence returns.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class BrainTests
{
    /// <summary>
    /// Straight-line distance from walker to food; a falling value shows MoveToFood is steering the
    /// walker.
    /// </summary>
    static float ToFood(BrainsScene.World w)
    {
        return Vector3.Distance(w.walker.transform.position, w.food.transform.position);
    }

    [Fact]
    public void BrainRunsTheStrongestInfluenceAndChoosesAgainEachSecond()
    {
        BrainsScene.World w = BrainsScene.Build();
        // Three steps give each agent its first choice, and each one runs a different winning
        // script.
        Host.Step(3);
        Assert.IsType<Walking>(w.walker.choosenScript);
        Assert.True(w.walker.GetComponent<Rigidbody>().velocity.magnitude > 0);
        Assert.IsType<MoveFromEdge>(w.edger.choosenScript);
        Assert.True(w.edger.transform.position.x < 40);
        Assert.IsType<AgentAliveEngager>(w.engager.choosenScript);
        Assert.Null(w.engager.GetComponent<AgentAliveEngager>().m_target);
        NavMeshAgent agent = w.sitter.GetComponent<NavMeshAgent>();
        Assert.IsType<SitDown>(w.sitter.choosenScript);
        Assert.Equal(Vector3.zero, agent.velocity);
        Assert.True(agent.isStopped);

        // A food target outweighs walking, but only from the next choice on.
        w.walker.GetComponent<MoveToFood>().currentTarget = w.food;
        // 3 + 48 = 51 steps still leave the first choice in place, even though the food target is
        // already set.
        Host.Step(48);
        Assert.IsType<Walking>(w.walker.choosenScript);
        Assert.IsType<MoveFromEdge>(w.edger.choosenScript);
        // Four more steps reach the next choice: the walker switches to food, and the edger, now
        // within 30 of the origin, drops back to walking.
        Host.Step(4);
        Assert.IsType<MoveToFood>(w.walker.choosenScript);
        Assert.IsType<Walking>(w.edger.choosenScript);
        Assert.True(w.edger.transform.position.magnitude < 30);
        float before = ToFood(w);
        Host.Step(100);
        Assert.True(ToFood(w) < before - 3);
    }

    [Fact]
    public void TiesKeepTheEarlierScriptAndNoPositiveInfluenceRunsNothing()
    {
        Host.Reset();
        // AgentAliveEngager and MoveToEntities without a target both score 40.
        Brain first = BrainsScene.Agent("A", Vector3.zero, typeof(AgentAliveEngager), typeof(MoveToEntities));
        Brain second = BrainsScene.Agent("B", Vector3.one, typeof(MoveToEntities), typeof(AgentAliveEngager));
        Brain none = BrainsScene.Agent("C", Vector3.zero, typeof(AgentBaseInfluence));
        // Only warnings and errors are kept (type != Log), so an empty list means choosing raised
        // none.
        Assert.Empty(LogCapture.Of(() => Host.Step(3), type => type != LogType.Log));
        // The same two types in opposite order give opposite winners, so a tie goes to the script
        // listed first.
        Assert.IsType<AgentAliveEngager>(first.choosenScript);
        Assert.IsType<MoveToEntities>(second.choosenScript);
        Assert.True(none.choosenScript == null);
    }

    [Fact]
    public void SmartBrainRunsItsSequencesInInfluenceOrder()
    {
        GameObject villager = null;
        List<string> log = LogCapture.Of(() =>
        {
            villager = BrainsScene.BuildSmart();
            Host.Step(3);
        });
        SmartBrain brain = villager.GetComponent<SmartBrain>();
        // The sequences end up sorted by influence from high to low: 5 before 3.
        Assert.Equal(new[] { 5, 3 }, brain.m_sequences.Select(s => s.m_influence));
        string hide = "Execute: Find house to hide";
        string done = "Sequence: Protection level is low is resulting 0.";
        Assert.Equal(new[] { "MSProtection", "MSFood", hide, done, hide, "I found a place to escape", done,
            hide, "Execute: Find some food", "Something went wrong" }, log);
        // f_callSequence gives 0 for a null or empty list and 1 for the brain's own two sequences.
        Assert.Equal(0, brain.f_callSequence(null));
        Assert.Equal(0, brain.f_callSequence(new List<SequenceBase>()));
        Assert.Equal(1, brain.f_callSequence(brain.m_sequences));
    }
}
