// Stand-in for UnityEngine.EventSystems.EventSystem: remembers the selected object.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// Only Awake sets it here; Unity's setter is public.
        /// </summary>
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; internal set; }

        void Awake()
        {
            current = this;
        }
    }
}
