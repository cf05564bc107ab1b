/*
 * Lazy singleton base for the managers. The first read of Instance creates T with its
 * parameterless constructor and calls the virtual Init once, and later reads return that same
 * object. ControlsBase adds nothing.
 */
namespace Util
{
    public class Singleton<T> where T : Singleton<T>, new()
    {
        private static T m_Instance;

        public static T Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new T();
                    m_Instance.Init();
                }
                return m_Instance;
            }
        }

        protected virtual void Init()
        {
        }
    }
}

public class ControlsBase<T> : Util.Singleton<T> where T : ControlsBase<T>, new()
{
}
