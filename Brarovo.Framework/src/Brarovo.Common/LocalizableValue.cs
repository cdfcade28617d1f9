namespace Brarovo.Common
{
    /// <summary>
    /// A text shown in the user's language.
    /// </summary>
    public class LocalizableValue
    {
        public LocalizableValue(string local)
        {
            Local = local;
        }

        /// <summary>The text in the current language.</summary>
        public string Local { get; private set; }

        public override string ToString()
        {
            return Local;
        }
    }
}
