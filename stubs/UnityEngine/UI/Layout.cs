// Stand-in for the Unity engine: CanvasGroup and layout components as plain state.
namespace UnityEngine {
    public class CanvasGroup : MonoBehaviour {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI {
    public class GridLayoutGroup : MonoBehaviour {
        public Vector2 cellSize = new Vector2(100, 100);
    }
}
