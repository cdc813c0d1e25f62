// Stand-in for UnityEngine.Input, Cursor, Screen, GUI and Debug. Input reads what the host set
// (Host.Press, Host.Axis, Host.Click); GUI.Button is true in the OnGUI of a frame with a click
// inside its rectangle.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Joystick1Button0 = 350,
        Joystick1Button1 = 351,
        Joystick1Button2 = 352,
        Joystick1Button3 = 353
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Host.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Host.down.Contains(key);
        public static bool anyKeyDown => Host.down.Count > 0;
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
        public static float GetAxisRaw(string axisName) => Host.axes.TryGetValue(axisName, out float v) ? v : 0f;
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class Screen
    {
        public static int width => 1920;
    }

    public static class GUI
    {
        public static bool Button(Rect position, Texture image) => Host.click.HasValue && position.Contains(Host.click.Value);
    }

    public static class Debug
    {
        /// <summary>The engine's console is not shown here.</summary>
        public static void Log(object message)
        {
        }
    }
}
