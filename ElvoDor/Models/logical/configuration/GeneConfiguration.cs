namespace ElvoDor.Models.logical.configuration
{
    /// <summary>
    /// The app's settings, read at start from configuration/configuration.XML (object gene_conf).
    /// </summary>
    public class GeneConfiguration
    {
        private static GeneConfiguration _instance;

        /// <summary>
        /// How many folder levels a preview path may have.
        /// </summary>
        public int MaxLevels { get; set; }

        public static void SetInstance(GeneConfiguration configuration)
        {
            _instance = configuration;
        }

        public static GeneConfiguration GetInstance()
        {
            return _instance;
        }
    }
}
