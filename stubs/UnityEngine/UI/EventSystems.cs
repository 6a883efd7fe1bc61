// Stand-in for the Unity engine: UnityEngine.EventSystems, which src imports (LoginPanel.cs) but does not call into.
namespace UnityEngine.EventSystems {
    public class EventSystem : MonoBehaviour { }
}
