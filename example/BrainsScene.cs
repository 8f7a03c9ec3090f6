// Scene "brains": bodies whose Brain picks the strongest influence script about once a second and
// runs it each physics step; then a SmartBrain running its sequences in influence order.
using System;
using UnityEngine;
using UnityEngine.AI;

public static class BrainsScene
{
    public class World
    {
        public Brain walker;   // Walking, MoveToFood, MoveFromEdge, at the centre
        public Brain edger;    // the same body, beyond the edge (30 units)
        public Brain engager;  // NavMeshAgent, AgentAliveEngager, SitDown
        public Brain sitter;   // NavMeshAgent, SitDown, walking when the scene starts
        public GameObject food;
        public GameObject deer;
    }

    // The body prefab: Rigidbody, the influence scripts, Brain, and a child that MoveFromEdge pushes along.
    public static Brain Body(string name, Vector3 at)
    {
        // The body is at the given point with a Rigidbody and the three influence scripts. Brain
        // is added last, after all of them are on the object.
        GameObject go = new GameObject(name);
        go.transform.position = at;
        go.AddComponent<Rigidbody>();
        go.AddComponent<Walking>();
        go.AddComponent<MoveToFood>();
        go.AddComponent<MoveFromEdge>();
        new GameObject("Core").transform.SetParent(go.transform, false);
        return go.AddComponent<Brain>();
    }

    public static Brain Agent(string name, Vector3 at, params Type[] scripts)
    {
        GameObject go = new GameObject(name);
        go.transform.position = at;
        go.AddComponent<NavMeshAgent>();
        foreach (Type t in scripts)
            go.AddComponent(t);
        return go.AddComponent<Brain>();
    }

    public static World Build()
    {
        Host.Reset();
        World w = new World();
        w.walker = Body("Walker", Vector3.zero);
        // At x = 40 this body starts beyond the 30-unit edge noted on the edger field.
        w.edger = Body("Edger", new Vector3(40, 0, 0));
        w.food = new GameObject("Food");
        w.food.tag = "Food";
        // The food at (8, 0, 6) is 10 units from the centre, so the Walker's first line reads 0.0
        // from the centre and 10.0 from the food.
        w.food.transform.position = new Vector3(8, 0, 6);
        w.deer = new GameObject("Deer");
        w.deer.tag = "Alive";
        w.deer.transform.position = new Vector3(-5, 0, 5);
        w.engager = Agent("Engager", new Vector3(-10, 0, 0), typeof(AgentAliveEngager), typeof(SitDown));
        // The Engager's target is set directly rather than found.
        w.engager.GetComponent<AgentAliveEngager>().m_target = w.deer;
        w.sitter = Agent("Sitter", new Vector3(0, 0, -10), typeof(SitDown));
        NavMeshAgent agent = w.sitter.GetComponent<NavMeshAgent>();
        // The Sitter starts moving at 1.5 along +x toward a point 5 units away, so SitDown's
        // effect shows in the printed velocity and isStopped.
        agent.velocity = new Vector3(1.5f, 0, 0);
        agent.SetDestination(new Vector3(5, 0, -10));
        return w;
    }

    static string Chosen(Brain b)
    {
        // A Brain that has chosen nothing yet prints "nothing".
        return b.choosenScript == null ? "nothing" : b.choosenScript.GetType().Name;
    }

    static void ShowBody(Brain b, GameObject food)
    {
        Vector3 p = b.transform.position;
        Console.WriteLine("  " + b.name + ": runs " + Chosen(b) + ", at " + p + " (" + p.magnitude.ToString("F1")
            + " from the centre, " + Vector3.Distance(p, food.transform.position).ToString("F1") + " from the food), speed "
            + b.GetComponent<Rigidbody>().velocity.magnitude.ToString("F1"));
    }

    static void Show(World w, bool agents)
    {
        Console.WriteLine("t = " + Time.time.ToString("F2") + " s");
        ShowBody(w.walker, w.food);
        ShowBody(w.edger, w.food);
        // Only the first Show, after three steps, prints the two NavMeshAgent bodies.
        if (!agents)
            return;
        AgentAliveEngager engage = w.engager.GetComponent<AgentAliveEngager>();
        Console.WriteLine("  Engager: runs " + Chosen(w.engager) + ", m_target " + (engage.m_target == null ? "none" : engage.m_target.name));
        NavMeshAgent agent = w.sitter.GetComponent<NavMeshAgent>();
        Console.WriteLine("  Sitter: runs " + Chosen(w.sitter) + ", agent velocity " + agent.velocity + ", stopped " + agent.isStopped);
    }

    public static GameObject BuildSmart()
    {
        Host.Reset();
        GameObject go = new GameObject("Villager");
        go.AddComponent<SmartBrain>();
        return go;
    }

    public static void Run()
    {
        World w = Build();
        Console.WriteLine("Walker at the centre, Edger 40 units out; Engager has Deer as m_target; Sitter walks at 1.5.");
        Host.Step(3);
        Show(w, true);
        // At 0.02 s per step, the four Show calls fall near t = 0.06, 1.06, 2.10 and 4.18 s. That
        // spans several of the Brain's roughly once-a-second choices.
        Host.Step(50);
        Show(w, false);
        Console.WriteLine("Food at " + w.food.transform.position + " becomes the Walker's MoveToFood target.");
        // The food is handed to MoveToFood directly. The next two prints show the Walker's
        // distance to it.
        w.walker.GetComponent<MoveToFood>().currentTarget = w.food;
        Host.Step(52);
        Show(w, false);
        Host.Step(104);
        Show(w, false);

        GameObject villager = BuildSmart();
        Console.WriteLine();
        Console.WriteLine("SmartBrain on " + villager.name + " (MSFood influence 3, MSProtection 5); its log per frame:");
        // Each frame header is printed before its single step, so the SmartBrain's own log lines
        // for that frame follow it.
        for (int i = 1; i <= 4; i++)
        {
            Console.WriteLine("frame " + i + ":");
            Host.Step();
        }
    }
}
