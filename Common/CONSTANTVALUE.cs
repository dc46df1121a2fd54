namespace CRM.Common
{
    /// <summary>
    /// Values that the calling application sets.
    /// </summary>
    public class CONSTANTVALUE
    {
        public static string Decider;
    }
}
