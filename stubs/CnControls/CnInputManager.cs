// Stand-in for the CN Controls plug-in (CnControls.CnInputManager): axes of the on-screen joystick and its fire
// button, set by the host.
using System;
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>();

        /// <summary>Current value of the axis (-1..1); 0 for an axis the joystick has never moved.</summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;

        /// <summary>For the host: the joystick's position on that axis, clamped to -1..1 like a real stick.</summary>
        public static void SetAxis(string name, float value) => axes[name] = Math.Clamp(value, -1f, 1f);

        /// <summary>True in the frame after the on-screen button of that name was pressed.</summary>
        public static bool GetButtonDown(string name) => buttonsDown.Contains(name);

        /// <summary>For the host: the on-screen button is pressed, for one frame.</summary>
        public static void PressButton(string name) => buttonsDown.Add(name);

        internal static void EndFrame() => buttonsDown.Clear();
    }
}
