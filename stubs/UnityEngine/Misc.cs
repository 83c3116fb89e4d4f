// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (the host says whether the pointer is over UI)
// and UnityEngine.Analytics (each custom event is printed).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();

        // Set by the host while the pointer (the tap) is over a UI element.
        public static bool pointerOverGameObject;

        public bool IsPointerOverGameObject() { return pointerOverGameObject; }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            Host.Print("[analytics] " + customEventName + (eventData == null ? "" : string.Concat(eventData.Select(p => " " + p.Key + "=" + p.Value))));
        }
    }
}
