// A plain stand-in for the CnControls virtual joystick kit: the host moves a stick by setting its
// axis.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }
}
