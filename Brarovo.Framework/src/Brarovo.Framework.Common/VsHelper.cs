using System.ComponentModel;

namespace Brarovo.Framework.Common
{
    /// <summary>
    /// Tells whether the code runs inside the forms designer.
    /// </summary>
    public static class VsHelper
    {
        public static bool IsDesigntime
        {
            get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }
    }
}
