// Stand-in for UnityEngine.EventSystems: UIBehaviour and the EventSystem that keeps the selected object.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        // The last EventSystem enabled.
        public static EventSystem current { get; private set; }

        private GameObject m_CurrentSelected;

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        /// <summary>
        /// Only stores the object; Unity also sends deselect and select events to the previous and
        /// the new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
        }

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        private static void EngineReset()
        {
            current = null;
        }
    }
}
