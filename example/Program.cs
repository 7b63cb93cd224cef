// The host's part: plays the main scene as a user would, then puts an Easy Flares emitter before
// a camera, printing what happens.
using System;
using System.Collections.Generic;
using System.IO;
using ch.zentafen.Flares;
using ch.zentafen.Flares.Persistence;
using UnityEngine;

static class Program
{
    static void Main()
    {
        MainScene.Build();
        MainScene.Activate();
        Console.WriteLine($"boot: nowLv {MainCtrl.nowLv}, playedLv {MainCtrl.playedLv}, level {MainCtrl._self.playingGame.name}");

        LvChoose._self.OnBtnMore();
        Console.WriteLine($"menu: level {LvChoose._self.lvNum.text} \"{LvChoose._self.lvTitle.text}\"");
        LvChoose._self.OnGoLevel();
        Host.Run(1.5f);
        var body = MainCtrl.nowFood._base.transform;
        Console.WriteLine($"go: playing {MainCtrl.ifGaming}, food {MainCtrl.nowFood.name} at {body.position}");

        // The press is held for 0.1 s at (540, 960) before the pointer moves, so it registers at
        // its own position; the drag then shifts the pointer 200 right and 100 up.
        Input.mousePosition = new Vector3(540, 960, 0);
        Input.SetMouseButton(0, true);
        Host.Run(0.1f);
        Input.mousePosition = new Vector3(740, 1060, 0);
        Host.Run(0.5f);
        Console.WriteLine($"drag: move point at {AimThrow._self.movePoint.position}, food at {body.position}");
        Input.SetMouseButton(0, false);
        // Release is followed by one frame and then half a second, so the position printed next is
        // read after the food has been falling.
        Host.Frame();
        Host.Run(0.5f);
        Console.WriteLine($"release: food falling at {body.position}");

        // The loop steps one frame at a time, with no limit on frames, until the body is below y =
        // -3; the next two lines then pin it there with no velocity, so it rests where it stopped.
        var rb = body.GetComponent<Rigidbody>();
        while (body.position.y > -3) Host.Frame();
        rb.isKinematic = true;
        rb.velocity = Vector3.zero;
        Console.WriteLine($"the food lands on the plate at {body.position} and rests");
        Host.Run(1.5f);
        // Only the file's existence is checked after the 1.5 s run; its content is not read.
        string shot = Path.Combine(Application.temporaryCachePath, "shared img.png");
        Console.WriteLine($"win: playedLv {PlayerPrefs.GetInt("playedLv")}, nowLv {PlayerPrefs.GetInt("nowLv")}, screenshot {shot} written: {File.Exists(shot)}");

        LvComplete._self.OnNextLvBtnClick();
        Host.Frame();
        Console.WriteLine($"next: level {MainCtrl.nowLv} loads prefab {MainCtrl._self.playingGame.name}");

        Flares();
    }

    // An emitter with one element of each type before a camera carrying a FlareReceiver.
    static void Flares()
    {
        Host.Reset();
        var cam = new GameObject("Flare Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<FlareReceiver>();
        var style = ScriptableObject.CreateInstance<FlareStyle>();
        // Exactly one element of each of the four types, so every element type is drawn once.
        style.FlareElements = new List<LensFlareBase> { new LensDirt(), new LensGhostProcedural(), new LensGlow(), new LensStarburst() };
        var emitter = new GameObject("Sun");
        // The camera sits at the origin with no rotation and faces +z; the emitter is 20 units
        // ahead of it, 2 right and 1 up.
        emitter.transform.position = new Vector3(2, 1, 20);
        emitter.AddComponent<EasyFlares>().Style = style;
        Host.Frame();
        Console.WriteLine($"flares: visible {emitter.GetComponent<EasyFlares>().IsVisible}, draws:");
        foreach (var line in Host.DrawLog) Console.WriteLine("  " + line);
    }
}
