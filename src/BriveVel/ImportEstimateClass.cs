namespace BriveVel
{
    public partial class ImportEstimateClass
    {
        private static ImportEstimateClass m_ImportEstimateClass;

        public bool isIgnoreAll;
        public bool isQuit;

        /// <summary>
        /// Public constructor allows separate instances that do not share these flags.
        /// </summary>
        public ImportEstimateClass()
        {

        }

        /// <summary>
        /// Lazily creates one shared instance; the check is unlocked, so concurrent first calls
        /// could each create one.
        /// </summary>
        public static ImportEstimateClass GetInstance()
        {
            if (m_ImportEstimateClass == null)
            {
                m_ImportEstimateClass = new ImportEstimateClass();
            }

            return m_ImportEstimateClass;
        }
    }
}
