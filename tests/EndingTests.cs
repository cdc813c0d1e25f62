/*
 * Runs the ending built by EndingScene.Build through to the title screen. It steps Host time and
 * stands in for the animation by setting the player's rotation, clip and position by hand. Turn is
 * set about 8 s in. After the turn clip the player walks until the script hides it. The warp zone
 * then goes off at about 1 s, the tire at about 6 s and the ship rises at about 11 s. The end and
 * push-any-key texts show once the ship is gone, and a key press plays one button sound and loads
 * Title about 2 s later.
 */
using UnityEngine;
using Xunit;

public class EndingTests : SceneTest
{
    [Fact]
    public void PlayerTurnsWalksOffAndTheShipLeavesThenAKeyLoadsTitle()
    {
        EndingManager manager = EndingScene.Build();
        GameObject player = manager.player, warp = manager.warpZone, tire = manager.tire, ship = manager.spaceShip;
        GameObject endText = manager.endText, pushText = manager.pushAnyKeyText;
        Animator anim = player.GetComponent<Animator>();
        player.transform.position = new Vector3(0f, 0f, 5f);

        // Turn is still off at 7.9 s and on by 8.1 s.
        Host.RunSeconds(7.9f);
        Assert.False(endText.activeSelf);
        Assert.False(anim.GetBool("Turn"));
        Host.RunSeconds(0.2f);
        Assert.True(anim.GetBool("Turn"));

        // The turn clip: the host turns the player; near its end the script keeps the rotation,
        // which the WalkA event puts back.
        anim.Play("Mvm_Idle_A_TurnR_180");
        Quaternion turned = Quaternion.Euler(0f, 180f, 0f);
        player.transform.rotation = turned;
        // One second into the clip the rotation is cleared, and WalkA must restore the turned one.
        Host.RunSeconds(1f);
        player.transform.rotation = Quaternion.identity;
        player.SendMessage("WalkA");
        Assert.True(player.transform.rotation == turned);
        // Walk starts between 0.7 and 0.9 s after WalkA.
        Host.RunSeconds(0.7f);
        Assert.False(anim.GetBool("Walk"));
        Host.RunSeconds(0.2f);
        Assert.True(anim.GetBool("Walk"));

        // The walk's root motion carries the player forward (toward -z after the turn).
        player.transform.rotation = Quaternion.identity;
        float walked = 0f;
        // Moves the player 0.02 per frame until the script hides it, giving up after 5 units.
        while (player.activeSelf && walked < 5f)
        {
            player.transform.position += player.transform.forward * 0.02f;
            walked += 0.02f;
            Host.Run(1);
        }
        Assert.False(player.activeSelf);
        // Times from here run from the player's disappearance: the warp goes off near 1 s, the
        // tire near 6 s and the ship lifts near 11 s.
        Host.RunSeconds(0.9f);
        Assert.True(warp.activeSelf);
        Host.RunSeconds(0.2f);
        Assert.False(warp.activeSelf);
        Host.RunSeconds(4.8f);
        Assert.True(tire.activeSelf);
        Host.RunSeconds(0.2f);
        Assert.False(tire.activeSelf);
        Host.RunSeconds(4.8f);
        Assert.Equal(0f, ship.transform.position.y);
        Host.RunSeconds(0.2f);
        Assert.True(ship.transform.position.y > 0f);

        // About 31.6 s after the player left, both texts are up and the ship is gone.
        Host.RunSeconds(20.5f);
        Assert.True(endText.activeSelf);
        Assert.True(pushText.activeSelf);
        Assert.False(ship.activeSelf);

        Host.Press(KeyCode.Joystick1Button0);
        Host.Run(1);
        // A second press still yields only one button sound.
        Host.Press(KeyCode.Joystick1Button0);
        Host.Run(1);
        Assert.Equal(new[] { manager.buttonSound }, Host.Sounds);
        // Title loads between 1.9 and 2.1 s after the presses.
        Host.RunSeconds(1.9f);
        Assert.Null(Host.LoadedScene);
        Host.RunSeconds(0.2f);
        Assert.Equal("Title", Host.LoadedScene);
    }
}
