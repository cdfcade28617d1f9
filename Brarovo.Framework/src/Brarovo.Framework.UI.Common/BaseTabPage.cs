using System.Windows.Forms;

namespace Brarovo.Framework.UI.Common
{
    /// <summary>
    /// A tab of the main window: it makes the tab's control and fills it with data.
    /// </summary>
    public abstract class BaseTabPage
    {
        /// <summary>Index of the tab's topic in the help.</summary>
        protected int tabHelpIndex;

        protected BaseTabPage(string baseName)
        {
            TabBaseName = baseName;
        }

        public string TabBaseName { get; private set; }

        public abstract UserControl CreateControl();

        public abstract string GetTabPageId();

        /// <summary>Fills the control made by CreateControl; false when the data could not be had.</summary>
        public abstract bool LoadData(UserControl control);

        public virtual string GetTabPageName()
        {
            return TabBaseName;
        }
    }
}
