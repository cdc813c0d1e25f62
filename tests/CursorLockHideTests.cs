/*
 * Checks that CursorLockHide hides the cursor after one frame and locks it again on each later
 * frame after it is unlocked.
 */
using UnityEngine;
using Xunit;

public class CursorLockHideTests : SceneTest
{
    [Fact]
    public void HidesAtStartAndLocksEveryFrame()
    {
        Add<CursorLockHide>(Live(Make("Cursor")));
        Host.Run(1);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        // Unlocking by hand shows the lock is applied on every frame, not only at start.
        Cursor.lockState = CursorLockMode.None;
        Host.Run(1);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }
}
