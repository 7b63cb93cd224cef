/*
 * Unity play-mode tests for small game props: needle pinning, planet gravity, attraction, bounce,
 * a timed self-destroying object, Bezier line drawing and eye tracking. Each test builds a game
 * object with `Part`, adds the component, activates it, then drives it with `Send` for physics
 * callbacks and `Host.Frame` or `Host.Run` to advance time. Objects created by `Food` with three
 * extra arguments act as non-food controls that the props are expected to leave alone.
 */
using UnityEngine;
using Xunit;

public class PropTests : GameTest
{

    [Fact]
    public void Needle_PinsAFoodOnceWithAHinge()
    {
        var n = Part("needle");
        var rb = n.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        var needle = n.AddComponent<Needle>();
        needle.needleEnd = Part("end", n);
        needle.needleEnd.transform.localPosition = Vector3.up;
        var end = needle.needleEnd.AddComponent<NeedleCollider>();
        var body = Part("body", n).AddComponent<NeedleCollider>();
        end._type = "end";
        end.needleCtr = body.needleCtr = needle;
        n.SetActive(true);
        var food = Food(1);
        Send(body, "OnTriggerEnter", food);
        Send(end, "OnTriggerEnter", Food(1, 0, 0));
        // The tip touching a non-food object must not register a target.
        Assert.Empty(needle.needleTargetList);
        Send(end, "OnTriggerEnter", food);
        // The repeated tip contact checks that a second hinge is never added.
        Send(end, "OnTriggerEnter", food);
        var hinge = Assert.Single(food.GetComponents<HingeJoint>());
        Assert.Same(rb, hinge.connectedBody);
        // The anchor is the needle end expressed in the food's local space.
        Near(new Vector3(-1, 1, 0), hinge.anchor);
        n.transform.position = new Vector3(0, 2, 0);
        Host.Frame();
        // Moving the needle up by 2 must carry the pinned food up by the same amount through the
        // hinge.
        Near(new Vector3(1, 2, 0), food.position);
    }

    [Fact]
    public void PlanetGravity_PullsFood()
    {
        var p = Part("planet");
        p.AddComponent<PlanetGravity>().gravity = 8;
        p.SetActive(true);
        var food = Food(2);
        food.mass = 2;
        var rock = Food(2, 0, 0);
        Send(p.transform, "OnTriggerStay", food);
        Send(p.transform, "OnTriggerStay", rock);
        Host.Frame();
        Near(new Vector3(-2 / 60f, 0, 0), food.velocity);
        // The rock was not pulled, so its own gravity is left on.
        Assert.True(rock.useGravity);
    }

    [Fact]
    public void Attract_HoldsFoodByDrag()
    {
        var a = Part("attract");
        a.AddComponent<Attract>();
        a.SetActive(true);
        var food = Food();
        food.useGravity = false;
        food.velocity = new Vector3(6, 0, 0);
        Send(a.transform, "OnTriggerEnter", food);
        Host.Frame();
        // Despite a starting speed of 6, the food barely moves in one frame, which shows the
        // attraction holds it through drag.
        Assert.InRange(food.position.x, 0, 0.01f);
        Send(a.transform, "OnTriggerExit", food);
        // Leaving the trigger must reset drag to 0.5.
        Assert.Equal(0.5f, food.drag);
    }

    [Fact]
    public void BounceDirection_AddsSpeedToFood()
    {
        var b = Part("bounce");
        b.AddComponent<BounceDirection>().bounceSpeed = new Vector3(0, 5, 0);
        b.SetActive(true);
        var food = Food();
        var rock = Food(0, 0, 0);
        food.velocity = rock.velocity = Vector3.right;
        Send(b.transform, "OnCollisionEnter", food);
        Send(b.transform, "OnCollisionEnter", rock);
        Assert.Equal(new Vector3(1, 5, 0), food.velocity);
        // The bounce adds speed only to food, so the rock keeps its speed.
        Assert.Equal(Vector3.right, rock.velocity);
    }

    [Fact]
    public void Before_lv_29_GoesSoonAfterPlayStarts()
    {
        var go = Part("before");
        go.AddComponent<Before_lv_29>();
        go.SetActive(true);
        Host.Run(2);
        MainCtrl.ifGaming = true;
        // The 2 seconds before play starts must not count toward removal.
        Host.Run(0.5f);
        Assert.True(go);
        Host.Run(0.7f);
        Assert.False(go);
    }

    [Fact]
    public void LineSetting_DrawsACubicBezier()
    {
        var l = Part("line");
        var line = l.AddComponent<LineRenderer>();
        var s = l.AddComponent<LineSetting>();
        s.smooth = 4;
        var p = new[] { Vector3.zero, new Vector3(0, 4, 0), new Vector3(4, 4, 0), new Vector3(4, 0, 0) };
        s.lineDots = System.Array.ConvertAll(p, v => { var d = Part("dot", l); d.transform.position = v; return d; });
        l.SetActive(true);
        Host.Frame();
        // A smoothness of 4 samples t = 0, 0.25, 0.5, 0.75 and 1, giving 5 points.
        Assert.Equal(5, line.positionCount);
        Near(p[0], line.GetPosition(0));
        // At t = 0.5 the cubic weights are 0.125, 0.375, 0.375 and 0.125, which gives
        // (0,1.5)+(1.5,1.5)+(0.5,0) = (2,3).
        Near(new Vector3(2, 3, 0), line.GetPosition(2));
        Near(new Vector3(3.375f, 2.25f, 0), line.GetPosition(3));
        Near(p[3], line.GetPosition(4));
    }

    [Fact]
    public void EyeFollow_LooksAtTheFoodOrATarget()
    {
        Boot();
        var eye = Part("head");
        var e = Part("eye", eye).AddComponent<EyeFollow>();
        e.transform.localPosition = new Vector3(1, 1, 0);
        e.eyeSize = 0.2f;
        eye.SetActive(true);
        Host.Frame();
        Near(new Vector3(1, 1, 0), e.transform.localPosition);
        Play();
        var d = MainCtrl.nowFood._base.transform.position - new Vector3(1, 1, 0);
        d.z = 0;
        Near(new Vector3(1, 1, 0) + d.normalized * 0.2f, e.transform.localPosition);
        e.lookingTarget = Part("target");
        e.lookingTarget.transform.position = new Vector3(1, -1000, 5);
        Host.Frame();
        // With z dropped and x equal, the target lies straight below, so the eye shifts down by
        // eyeSize: 1 − 0.2 = 0.8.
        Near(new Vector3(1, 0.8f, 0), e.transform.localPosition);
    }
}
