namespace eServiceAccelerator.Web.Configuration
{
    using System;
    using System.Collections;

    /// <summary>
    /// Orders fields by display name, as a user reads them
    /// </summary>
    public class FieldComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            // Non-Field items throw on the cast; a null DisplayName sorts before any text.
            return string.Compare(((Field)x).DisplayName, ((Field)y).DisplayName, StringComparison.CurrentCulture);
        }
    }
}
