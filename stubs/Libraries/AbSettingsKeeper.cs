// Stand-in for the AbSettingsKeeper library: it keeps what it is given and stores nothing.
namespace AbSettingsKeeper
{
    public static class Managers
    {
        public enum ManagerType
        {
            Registry
        }
    }

    public class SettingsKeeper
    {
        readonly Managers.ManagerType m_managerType;
        readonly string m_appName;
        readonly bool m_option;

        public SettingsKeeper(Managers.ManagerType managerType, string appName, bool option)
        {
            m_managerType = managerType;
            m_appName = appName;
            m_option = option;
        }
    }
}
