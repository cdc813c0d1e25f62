// The ending scene: the player turns, walks into the warp zone, the ship climbs away, and a key
// press goes back to the title.
using UnityEngine;

public static class EndingScene
{
    /// <summary>
    /// Created inactive so that the components added in Build stay dormant until every field is
    /// set.
    /// </summary>
    private static GameObject Object(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>Builds the scene and returns its EndingManager, which holds the scene's objects.</summary>
    public static EndingManager Build()
    {
        GameObject player = Object("Player");
        player.transform.position = new Vector3(0f, 0f, 4f);
        // Starts at z 4 facing backwards (yaw 180). The turn in Run adds a further 180 degrees, so
        // the player ends facing +z.
        player.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        player.AddComponent<Animator>();
        player.AddComponent<EndingPlayer>();
        GameObject managerObject = Object("EndingManager");
        managerObject.AddComponent<AudioSource>();
        EndingManager manager = managerObject.AddComponent<EndingManager>();
        manager.player = player;
        manager.warpZone = Object("WarpZone");
        manager.tire = Object("Tire");
        manager.spaceShip = Object("SpaceShip");
        manager.endText = Object("EndText");
        manager.pushAnyKeyText = Object("PushAnyKeyText");
        manager.buttonSound = new AudioClip { name = "ButtonSound" };
        // Activated in this order: the player first and the manager's own object last, so
        // EndingManager wakes with player, zones, texts and clip already assigned.
        foreach (GameObject go in new[] { player, manager.warpZone, manager.tire, manager.spaceShip, manager.endText, manager.pushAnyKeyText, managerObject })
            go.SetActive(true);
        return manager;
    }

    public static bool Run()
    {
        Host.Reset();
        Program.Say("ending scene");
        EndingManager manager = Build();
        GameObject player = manager.player, warpZone = manager.warpZone, tire = manager.tire, ship = manager.spaceShip;
        GameObject endText = manager.endText, pushText = manager.pushAnyKeyText;
        Animator anim = player.GetComponent<Animator>();

        // Each flag makes its event report only once. The conditions below set their flag inside
        // the test itself, as in (hidden = true).
        bool turning = false, walkEvent = false, walking = false, hidden = false, warpGone = false, tireGone = false;
        bool launched = false, endShown = false, keyPressed = false;
        // The starting rotation, kept as the fixed start of the slerp.
        Quaternion from = player.transform.rotation;
        // Runs at most 5000 frames and stops early as soon as any scene load is requested.
        for (int frame = 0; frame < 5000 && Host.LoadedScene == null; frame++)
        {
            Host.Run(1);
            if (anim.GetBool("Turn") && !turning)
            {
                turning = true;
                anim.Play("Mvm_Idle_A_TurnR_180");
                Program.Say("player turns");
            }
            // The turn clip rotates the player 180 degrees; its end sends the WalkA event.
            if (turning && !walkEvent)
            {
                AnimatorStateInfo state = anim.GetCurrentAnimatorStateInfo(0);
                // Turns by the clip's progress. At normalizedTime 0.5 the yaw is 270; at 1 it is
                // 360, which faces +z.
                player.transform.rotation = Quaternion.Slerp(from, from * Quaternion.Euler(0f, 180f, 0f), state.normalizedTime);
                if (state.normalizedTime >= 1f)
                {
                    walkEvent = true;
                    // Sent once, when the turn clip completes, to stand in for the clip's end
                    // event.
                    player.SendMessage("WalkA");
                }
            }
            if (anim.GetBool("Walk") && !walking)
            {
                walking = true;
                anim.Play("WalkForward");
                Program.Say("player walks");
            }
            // The walk's root motion carries the player forward.
            if (walking && player.activeSelf)
                player.transform.position += player.transform.forward * 1.5f * Time.deltaTime;
            if (!player.activeSelf && !hidden && (hidden = true))
                Program.Say($"player hidden at z {player.transform.position.z:F2}");
            if (!warpZone.activeSelf && !warpGone && (warpGone = true))
                Program.Say("warp zone gone");
            if (!tire.activeSelf && !tireGone && (tireGone = true))
                Program.Say("tire gone");
            if (ship.transform.position.y > 0f && !launched && (launched = true))
                Program.Say("ship launched");
            if (endText.activeSelf && pushText.activeSelf && !endShown && (endShown = true))
            {
                Program.Say("end text shown: push any key");
                // A press and release of joystick button 0 serves as the "any key".
                Host.Press(KeyCode.Joystick1Button0);
                Host.Release(KeyCode.Joystick1Button0);
            }
            // The first sound heard after the text appears is taken as the key's button sound.
            if (Host.Sounds.Count > 0 && !keyPressed && (keyPressed = true))
                Program.Say($"key pressed: {Host.Sounds[0].name} plays");
        }
        Program.Say($"loading {Host.LoadedScene}");
        // Passes only if Title was loaded, the player was hidden at some point, and the ship ends
        // inactive.
        return Host.LoadedScene == "Title" && hidden && !ship.activeSelf;
    }
}
