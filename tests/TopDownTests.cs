/*
 * Tests build a top-down scene, feed it axis keys and screen touches, step it with Host.Step, and
 * check the body's velocity, the animator's H and V floats and the view name. Axis values stay set
 * across steps until a test resets them, so each phase of a test restores the axes it no longer
 * wants.
 */
using UnityEngine;
using Xunit;

public class TopDownTests
{
    /// <summary>
    /// Velocity is compared to four decimal places, while the facing floats and the view must match
    /// exactly.
    /// </summary>
    static void AssertFacing(TopDownScene.World w, Vector2 velocity, float h, float v, string view)
    {
        Assert.Equal(velocity.x, w.Body.velocity.x, 4);
        Assert.Equal(velocity.y, w.Body.velocity.y, 4);
        Assert.Equal(h, w.Animator.GetFloat("H"));
        Assert.Equal(v, w.Animator.GetFloat("V"));
        Assert.Equal(view, TopDownScene.View(w));
    }

    [Fact]
    public void KeysAndTouchesMoveAndTurnTheCharacter()
    {
        TopDownScene.World w = TopDownScene.Build();
        Input.SetAxis("Horizontal", 1);
        Host.Step(3);
        AssertFacing(w, new Vector2(2.82f, 0), 1, 0, "side");
        Assert.True(w.Body.transform.position.x > 0.1f);

        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 1);
        Host.Step(10);
        AssertFacing(w, new Vector2(0, 2.82f), 0.5f, 1, "back");
        Input.SetAxis("Vertical", 0);
        Host.Step(2);
        // Once the keys are released, velocity is zero, V drops from 1 to 0.5, and H keeps the 0.5
        // left from the earlier turn.
        AssertFacing(w, Vector2.zero, 0.5f, 0.5f, "back");
        Vector3 p = w.Body.transform.position;
        Assert.True(p.y > 0.2f);
        // Depth follows height at one tenth, so a y of 0.3 is expected to give a z of 0.03.
        Assert.Equal(p.y / 10f, p.z, 5);

        TopDownScene.Touch(TopDownScene.ButtonCentre("BtnLEFT"));
        Host.Step();
        AssertFacing(w, new Vector2(-2.82f, 0), -1, 0, "side");
        Assert.Equal("Hit BtnLEFT", w.Debug.text);

        // A finger off every button stops the body, keys or not, and halves the facing.
        Input.SetAxis("Horizontal", 1);
        TopDownScene.Touch(new Vector2(900, 500));
        Host.Step();
        AssertFacing(w, Vector2.zero, 0.5f, 0, "side");
        Assert.Equal("", w.Debug.text);

        // An ended touch leaves the keys in charge.
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", -1);
        TopDownScene.Touch(TopDownScene.ButtonCentre("BtnUP"), TouchPhase.Ended);
        Host.Step();
        AssertFacing(w, new Vector2(0, -2.82f), 0.5f, -1, "front");
    }

    [Fact]
    public void DiagonalsWinOverStraightDirections()
    {
        TopDownScene.World w = TopDownScene.Build();
        // A button whose name holds a diagonal and a straight direction takes the diagonal.
        GameObject.Find("BtnUP").name = "BtnUP_LD";
        TopDownScene.Touch(TopDownScene.ButtonCentre("BtnUP_LD"));
        Host.Step();
        AssertFacing(w, new Vector2(-2, -2), -1, -1, "front");

        // Diagonal keys run 100 per axis, not 141, and a tie faces front or back.
        Input.touches = new Touch[0];
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", 1);
        Host.Step();
        AssertFacing(w, new Vector2(2, 2), 1, 1, "back");
    }

    [Fact]
    public void ZoomCyclesFiveToTwentyAndWraps()
    {
        TopDownScene.World w = TopDownScene.Build();
        float[] sizes = new float[6];
        for (int i = 0; i < sizes.Length; i++)
        {
            w.Move.ChangeZoom();
            sizes[i] = w.Camera.orthographicSize;
        }
        // Six calls step through 5, 10, 15 and 20, then wrap back to 5 and 10.
        Assert.Equal(new float[] { 5, 10, 15, 20, 5, 10 }, sizes);
    }
}
