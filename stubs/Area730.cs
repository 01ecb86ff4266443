// A plain stand-in for the Area730 notifications kit, a device: it records and logs what is
// scheduled.
using System.Collections.Generic;
using UnityEngine;

namespace Area730.Examples
{
    public class ExampleSceneController
    {
        public static readonly List<string> scheduled = new List<string>();

        public void ScheduleFromList(string name)
        {
            scheduled.Add(name);
            Debug.Log("Notification scheduled: " + name);
        }
    }

    public class IOSExampleSceneController { }
}
