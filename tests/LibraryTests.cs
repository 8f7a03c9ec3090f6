/*
 * These tests call the static helpers of MyLib, MethodsLib and UserScript.MethodsLib directly on
 * hand-built objects and compare results with hand-worked numbers. The helpers cover nearest
 * targets, choosing a script, rotations, direction and vector helpers, rigidbody movement,
 * interaction radii, collider tag lists, shots, lasers, mouse mapping and the camera. Near
 * compares vectors within 1e-3, and At makes a named object at a position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class LibraryTests
{
    /// <summary>
    /// Passes when the vectors differ by less than 1e-3 in length, and prints both vectors on
    /// failure.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
    }

    static GameObject At(string name, float x, float y, float z)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    [Fact]
    public void NearestTargetsScriptsAndEngageDistance()
    {
        Host.Reset();
        GameObject me = At("Me", 0, 0, 0);
        GameObject near = At("Near", 3, 0, 0), twin = At("Twin", -3, 0, 0), far = At("Far", 0, 0, 8), gone = At("Gone", 1, 0, 0);
        // The step after Destroy lets "Gone" count as destroyed when the lists are searched.
        Object.Destroy(gone);
        Host.Step();
        // Null and destroyed entries are skipped; of two as near, the later wins; none beyond the floor.
        List<GameObject> list = new List<GameObject> { far, null, gone, near, twin };
        // Far is 8 away and both near and twin are 3 away, so with a limit of 10 the tie goes to
        // twin, the later entry. With a limit of 2 nothing qualifies.
        Assert.Same(twin, MethodsLib.FindMinDistance(me, list, 10));
        Assert.Same(twin, MyLib.Distance.GetTargMinDistList(me, list, 10));
        Assert.Null(MethodsLib.FindMinDistance(me, list, 2));
        Assert.Null(MyLib.Distance.GetTargMinDistList(me, list, 2));

        GameObject body = new GameObject("Body");
        body.AddComponent<Rigidbody>();
        SitDown sit = body.AddComponent<SitDown>();
        Walking walk = body.AddComponent<Walking>();
        // Only the influence scripts are returned, in the order they were added; the Rigidbody is
        // left out.
        Assert.Equal(new Component[] { sit, walk }, MyLib.Brain.GetScripts(body));
        Assert.Same(walk, MyLib.Brain.ChangeActive(MyLib.Brain.GetScripts(body)));
        // Ties keep the earlier script; an influence of 0 picks none.
        Assert.Same(walk, MyLib.Brain.ChangeActive(new List<Component> { walk, body.AddComponent<Walking>() }));
        Assert.Null(MyLib.Brain.ChangeActive(new List<Component> { body.AddComponent<AgentBaseInfluence>() }));

        // FindTrgt grows the sphere, never shrinks it, and scales the search by the local X scale.
        SphereCollider sc = me.AddComponent<SphereCollider>();
        me.transform.localScale = new Vector3(2, 2, 2);
        Dictionary<string, List<GameObject>> byTag = new Dictionary<string, List<GameObject>> { { "Food", new List<GameObject> { far, near } } };
        // With radius 5 and X scale 2, near at 3 is found and far at 8 is not nearest. A call with
        // radius 1 finds nothing and leaves the sphere at 5. A tag that isn't a key throws.
        Assert.Same(near, MyLib.Brain.FindTrgt("Food", 5, sc, byTag));
        Assert.Equal(5, sc.radius);
        Assert.Null(MyLib.Brain.FindTrgt("Food", 1, sc, byTag));
        Assert.Equal(5, sc.radius);
        Assert.Throws<KeyNotFoundException>(() => MyLib.Brain.FindTrgt("Alive", 1, sc, byTag));

        NavMeshAgent agent = body.AddComponent<NavMeshAgent>();
        // The target is 2 away, so completion needs a distance strictly below the given one: 2
        // fails and 2.1 passes.
        Assert.False(MyLib.Brain.isEngageCompleted(agent, new Vector3(2, 0, 0), 2));
        Assert.True(MyLib.Brain.isEngageCompleted(agent, new Vector3(2, 0, 0), 2.1f));
    }

    [Fact]
    public void RotationsDirectionsVectorsAndDegrees()
    {
        Host.Reset();
        Transform t = new GameObject("T").transform;
        t.eulerAngles = new Vector3(30, 90, 60);
        // Each helper uses only its own Euler angle. For X = 30 the result is (2 sin 30, 2 cos 30)
        // = (1, 1.732); for Z = 60 it is (2 sin 60, 2 cos 60) = (1.732, 1).
        Near(new Vector3(2, 0, 0), UserScript.MethodsLib.getVectorBehindRotationY(t, 2));
        Near(new Vector3(0, 0, 2), UserScript.MethodsLib.getVectorLeftRotationY(t, 2));
        Near(new Vector3(1, 1.7320f, 0), UserScript.MethodsLib.getVectorBehindRotationX(t, 2));
        Near(new Vector3(1.7320f, 1, 0), UserScript.MethodsLib.getVectorBehindRotationZ(t, 2));
        // The MyLib.Rotation versions give the same vectors as the UserScript.MethodsLib ones.
        Near(new Vector3(2, 0, 0), MyLib.Rotation.GetVecBehndRotY(t, 2));
        Near(new Vector3(0, 0, 2), MyLib.Rotation.GetVecLeftRotY(t, 2));
        Near(new Vector3(1, 1.7320f, 0), MyLib.Rotation.GetVecBehndRotX(t, 2));
        Near(new Vector3(1.7320f, 1, 0), MyLib.Rotation.GetVecBehndRotZ(t, 2));

        // A tenth of the yaw toward a point (speed 5 x 0.02), height ignored, not applied.
        t.rotation = Quaternion.identity;
        // The point at (10, 5, 0) lies at yaw 90, and a tenth of that is 9 degrees. The rotation
        // is only returned, so the transform stays at identity.
        Assert.Equal(9f, MyLib.Rotation.RotSlowAtPntAxisY(t, new Vector3(10, 5, 0), 5).eulerAngles.y, 2);
        Assert.Equal(Quaternion.identity, t.rotation);

        Near(new Vector3(1, 0, 3), MyLib.Direction.ZerosY(new Vector3(1, 2, 3)));
        // (3, 9, 4) minus (0, 5, 0) is (3, 4, 4); with Y zeroed this becomes (3, 0, 4), which
        // normalises to (0.6, 0, 0.8).
        Near(new Vector3(0.6f, 0, 0.8f), MyLib.Direction.GetDirBtwnVecNZerosY(new Vector3(0, 5, 0), new Vector3(3, 9, 4)));
        Near(new Vector3(0, 0.6f, 0.8f), MyLib.Direction.GetDirBtwnVecNZerosX(Vector3.zero, new Vector3(7, 3, 4)));
        Near(new Vector3(0.6f, 0.8f, 0), MyLib.Direction.GetDirBtwnVecNZerosZ(Vector3.zero, new Vector3(3, 4, 7)));
        t.eulerAngles = new Vector3(0, 90, 0);
        // At yaw 90 the world right axis reads as local forward and world forward as local left,
        // so these give world axes in the transform's own frame.
        Near(Vector3.forward, MyLib.Direction.GetLocalDirTfNRight(t));
        Near(Vector3.up, MyLib.Direction.GetLocalDirTfNUp(t));
        Near(Vector3.left, MyLib.Direction.GetLocalDirTfNForward(t));

        Vector3 v = new Vector3(1, 2, 3);
        Near(new Vector3(0, 2, 3), MyLib.V3.zerosX(v));
        Near(new Vector3(1, 0, 3), MyLib.V3.zerosY(v));
        Near(new Vector3(1, 2, 0), MyLib.V3.zerosZ(v));
        Near(new Vector3(0, 0, 3), MyLib.V3.zerosXY(v));
        Near(new Vector3(1, 0, 0), MyLib.V3.zerosYZ(v));
        Near(new Vector3(0, 2, 0), MyLib.V3.zerosXZ(v));
        Near(new Vector3(9, 2, 3), MyLib.V3.setX(v, 9));
        Near(new Vector3(1, 9, 3), MyLib.V3.setY(v, 9));
        Near(new Vector3(1, 2, 9), MyLib.V3.setZ(v, 9));
        Assert.Equal(0.5f, MyLib.Math.CosD(60), 4);
        Assert.Equal(0.5f, MyLib.Math.SinD(30), 4);
    }

    [Fact]
    public void MovementsPushTurnJumpAndLerp()
    {
        Host.Reset();
        GameObject go = new GameObject("Body");
        Rigidbody rb = go.AddComponent<Rigidbody>();
        Transform t = go.transform;
        // A force (x 0.02 s) toward the point on the ground plane, whatever its distance.
        MyLib.Movements.RbMoveToPntWrldMap(new Vector3(3, 9, 4), ref rb, ref t, 10);
        Near(new Vector3(0.12f, 0, 0.16f), rb.velocity);

        rb.velocity = Vector3.zero;
        t.position = new Vector3(10, 2, 0);
        // Pushing toward the world centre keeps the height difference, and the velocity is the
        // full direction times 2 with no 0.02 factor.
        MyLib.Movements.RbMoveToCntrWrldMapTfELookAt(ref rb, ref t, 2);
        Near(Vector3.left, t.forward);
        Near(new Vector3(-10, -2, 0).normalized * 2, rb.velocity);

        rb.velocity = Vector3.zero;
        t.position = Vector3.zero;
        MyLib.Movements.RbMoveToPntWrldMapTfELookAt(new Vector3(0, 5, 5), ref rb, ref t, 10);
        Near(Vector3.forward, t.forward);
        Near(new Vector3(0, 0, 0.2f), rb.velocity);
        // Facing the same point, the push away takes that velocity back.
        MyLib.Movements.RbMoveFromPntWrldMapTfELookAt(new Vector3(0, 5, 5), ref rb, ref t, 10);
        Near(Vector3.zero, rb.velocity);

        rb.velocity = Vector3.zero;
        t.rotation = Quaternion.identity;
        // The push is 10 × 0.02 = 0.2 along +X, and a lerp of 0.5 turns the body halfway from yaw
        // 0 toward 90, which is 45.
        MyLib.Movements.RbMoveToPntWrldMapLerpQLookAtZerosY(ref rb, ref t, new Vector3(10, 3, 0), 10, 0.5f);
        Near(new Vector3(0.2f, 0, 0), rb.velocity);
        Assert.Equal(45f, t.eulerAngles.y, 2);

        rb.velocity = Vector3.zero;
        MyLib.Movements.TfStartJump(ref t, 0.5f, 3);
        t.position = new Vector3(0, 1, 0);
        MyLib.Movements.TfStartJump(ref t, 0.5f, 3);
        // The two calls together leave an upward velocity of 3, not 6.
        Near(new Vector3(0, 3, 0), rb.velocity);

        GameObject focus = At("Focus", 1, 2, 3);
        // In these three cases the result is the first number moved a tenth of the way toward the
        // fourth, held within the second and third: 10 → 15 gives 10.5, 10 → 30 held at 20 gives
        // 11, and 10 → 30 held at 5 gives 9.5. The other coordinates keep Focus's values.
        Near(new Vector3(10.5f, 2, 3), MyLib.Movements.TfLerpToTrgtAtX(focus, 10, 20, 0, 15, 0.1f));
        Near(new Vector3(1, 11, 3), MyLib.Movements.TfLerpToTrgtAtY(focus, 10, 20, 0, 30, 0.1f));
        Near(new Vector3(1, 2, 9.5f), MyLib.Movements.TfLerpToTrgtAtZ(focus, 10, -5, 5, 30, 0.1f));

        // WASD pushes in the body's own axes: turned 90 degrees, "forward" is world right.
        rb.velocity = Vector3.zero;
        t.eulerAngles = new Vector3(0, 90, 0);
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", 0.5f);
        MyLib.PlayerC.WASD_XZ(ref rb, 2);
        // At yaw 90 local right is world −Z and local forward is world +X. That gives 1 × 2 × (0,
        // 0, −1) + 0.5 × 2 × (1, 0, 0) = (1, 0, −2), set directly without 0.02.
        Near(new Vector3(1, 0, -2), rb.velocity);
    }

    [Fact]
    public void InteractionRadiiAndRing()
    {
        MyLib.Interaction i = new MyLib.Interaction();
        // Exactly on the radius counts as inside: (3, 4, 0) is 5 away. The ZerosY forms ignore
        // height, and the ring check rejects a point at the inner radius and accepts one at the
        // outer.
        Assert.True(i.isInterractPntRadius(Vector3.zero, new Vector3(3, 4, 0), 5));
        Assert.False(i.isInterractPntRadius(Vector3.zero, new Vector3(3, 4, 0.1f), 5));
        Assert.True(i.isInterractPntRadiusZerosY(Vector3.zero, new Vector3(3, 100, 4), 5));
        Assert.False(i.isInterractPntRadiusZerosY(Vector3.zero, new Vector3(3, 0, 4.1f), 5));
        Assert.False(i.isInterractPntBtwnRadiusesZerosY(Vector3.zero, new Vector3(2, 0, 0), 2, 5));
        Assert.True(i.isInterractPntBtwnRadiusesZerosY(Vector3.zero, new Vector3(0, 50, 5), 2, 5));
        Assert.False(i.isInterractPntBtwnRadiusesZerosY(Vector3.zero, new Vector3(5.1f, 0, 0), 2, 5));
    }

    [Fact]
    public void CollidersCollectTaggedTargetsOnce()
    {
        Host.Reset();
        GameObject me = new GameObject("Me");
        me.tag = "Alive";
        SphereCollider self = me.AddComponent<SphereCollider>();
        Collider wolf = Tagged("Wolf", "Alive"), corpse = Tagged("Corpse", "Dead"), berry = Tagged("Berry", "Food");
        List<GameObject> alive = new List<GameObject>(), dead = new List<GameObject>(), food = new List<GameObject>();
        // The repeated wolf and the body's own collider show that duplicates and self are skipped,
        // and each list takes only its own tag.
        foreach (Collider c in new[] { wolf, wolf, self, corpse, berry })
        {
            MyLib.Colliders.CollAlive(me, c, ref alive);
            MyLib.Colliders.CollDead(me, c, ref dead);
            MyLib.Colliders.CollFood(me, c, ref food);
        }
        Assert.Equal(new[] { wolf.gameObject }, alive);
        Assert.Equal(new[] { corpse.gameObject }, dead);
        Assert.Equal(new[] { berry.gameObject }, food);
        Dictionary<string, List<GameObject>> byTag = new Dictionary<string, List<GameObject>> { { "Food", new List<GameObject> { corpse.gameObject } } };
        foreach (Collider c in new[] { berry, berry, wolf })
            MyLib.Colliders.CollSpecTag("Food", me, c, ref byTag);
        Assert.Equal(new[] { corpse.gameObject, berry.gameObject }, byTag["Food"]);

        // A refresh clears the lists and ends with its flags down and the sphere off; one running blocks another.
        bool accessible = false, refreshing = false;
        List<string> tags = new List<string> { "Food" };
        // Only the lists of the given tags are cleared.
        MyLib.Colliders.TargetsRefresher(ref accessible, ref refreshing, tags, ref self, 1, ref byTag);
        Assert.Empty(byTag["Food"]);
        Assert.False(accessible || refreshing || self.enabled);
        byTag["Food"].Add(berry.gameObject);
        refreshing = true;
        self.enabled = true;
        // With refreshing already set, the call leaves the list and the sphere as they were.
        MyLib.Colliders.TargetsRefresher(ref accessible, ref refreshing, tags, ref self, 1, ref byTag);
        Assert.Single(byTag["Food"]);
        Assert.True(self.enabled);
    }

    /// <summary>
    /// Makes a tagged object with a sphere collider and returns that collider.
    /// </summary>
    static Collider Tagged(string name, string tag)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        return go.AddComponent<SphereCollider>();
    }

    [Fact]
    public void ShotsFlyAndExpireAndTheLaserStretchesToItsHit()
    {
        Host.Reset();
        GameObject bullet = new GameObject("Bullet");
        bullet.AddComponent<Rigidbody>();
        Host.MakePrefab(bullet);
        // The shot appears one direction-length from the start, faces the direction and flies at 5
        // times it.
        GameObject shot = MyLib.Shoots.makeShoot(Vector3.right, new Vector3(0, 1, 0), bullet, 5, 0.1f);
        Near(new Vector3(1, 1, 0), shot.transform.position);
        Near(Vector3.right, shot.transform.forward);
        Near(new Vector3(5, 0, 0), shot.GetComponent<Rigidbody>().velocity);
        // After five steps the shot still exists; the sixth step reaches its 0.1 life and destroys
        // it.
        Host.Step(5);
        Assert.True(shot != null);
        Host.Step();
        Assert.True(shot == null);

        GameObject laser = new GameObject("Laser");
        ParticleSystem ps = laser.AddComponent<ParticleSystem>();
        ParticleSystem.ShapeModule shape = ps.shape;
        shape.scale = new Vector3(2, 3, 1);
        GameObject beam = new GameObject("Beam");
        beam.transform.SetParent(laser.transform, false);
        beam.transform.localPosition = new Vector3(1, 2, 0);
        // The hit distance 3.4 becomes the shape's Z scale while X and Y stay, and the child
        // beam's local Z goes to half of it, 1.7.
        MyLib.Rays.rayChngLaser(ps.shape, ps, new RaycastHit { distance = 3.4f }, ps.emission, laser.transform);
        Near(new Vector3(2, 3, 3.4f), ps.shape.scale);
        Near(new Vector3(1, 2, 1.7f), beam.transform.localPosition);
        Assert.Equal(300f, ps.emission.rateOverTime);
    }

    [Fact]
    public void MouseMapsToTheGroundAroundTheOffsetAndRaysHitColliders()
    {
        Host.Reset();
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        Camera cam = camera.AddComponent<Camera>();
        cam.pixelWidth = 1520;
        cam.pixelHeight = 760;
        Transform offset = At("Player", 5, 0, 7).transform;
        Input.mousePosition = new Vector3(760, 380, 0);
        // With the mouse at the centre of a 1520 × 760 screen, the point is the offset itself; at
        // the top-right corner it is the offset plus (−10, 0, 20).
        Near(new Vector3(5, 0, 7), MyLib.MouseRotations.getMousPosRelatTrnsAtY(offset));
        Input.mousePosition = new Vector3(1520, 760, 0);
        Near(new Vector3(-5, 0, 27), MyLib.MouseRotations.getMousPosRelatTrnsAtY(offset));

        GameObject ball = At("Ball", 0, 0, 10);
        ball.AddComponent<SphereCollider>();
        Input.mousePosition = new Vector3(760, 380, 0);
        // The ray from the screen centre hits the ball's sphere 0.5 before its centre; once the
        // ball is moved to 200, nothing is hit and the result is zero.
        Near(new Vector3(0, 0, 9.5f), MyLib.MousePosition.getMousPosByRay());
        ball.transform.position = new Vector3(0, 0, 200);
        Near(Vector3.zero, MyLib.MousePosition.getMousPosByRay());
    }

    [Fact]
    public void Manip3DFollowsBehindAndMovesByKeys()
    {
        Host.Reset();
        Transform cam = new GameObject("Cam").transform;
        GameObject player = At("Player", 1, 0, 1);
        MyLib.Camera.Manip3D(cam, ref player, 5, 2, 0.5f, 10);
        // The camera snaps 5 behind and 2 above the player.
        Near(new Vector3(1, 2, -4), cam.position);
        Input.SetKey(KeyCode.W, true);
        Input.SetKey(KeyCode.E, true);
        MyLib.Camera.Manip3D(cam, ref player, 5, 2, 0.5f, 10);
        // W moves the camera 0.5 forward after the snap, and E turns it 10 degrees of yaw.
        Near(new Vector3(1, 2, -3.5f), cam.position);
        Assert.Equal(10f, cam.eulerAngles.y, 3);
        Input.SetKey(KeyCode.W, false);
        Input.SetKey(KeyCode.E, false);

        // With a parent, or with nothing to follow, there is no snap: only the keys move it.
        Input.SetKey(KeyCode.D, true);
        Vector3 before = cam.position;
        GameObject none = null;
        MyLib.Camera.Manip3D(cam, ref none, 5, 2, 0.5f, 10);
        Vector3 step = cam.position - before;
        // With nothing to follow, D moves 0.5 along the right axis turned 10 degrees: (0.5 cos 10,
        // 0, −0.5 sin 10).
        Near(new Vector3(0.4924f, 0, -0.0868f), step);
        cam.SetParent(player.transform, true);
        Input.SetKey(KeyCode.D, false);
        Input.SetKey(KeyCode.Q, true);
        before = cam.position;
        MyLib.Camera.Manip3D(cam, ref player, 5, 2, 0.5f, 10);
        // Once the camera has a parent there is no snap, and Q turns the yaw back from 10 to 0.
        Near(before, cam.position);
        Near(Vector3.forward, cam.forward);
    }
}
