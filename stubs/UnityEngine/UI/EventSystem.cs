// Stand-in for UnityEngine.EventSystems: UIBehaviour, the EventSystem that keeps the selected object, and the input module base.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        public virtual void Process()
        {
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
