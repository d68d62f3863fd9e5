namespace QualaVio.Utils
{
    /// <summary>
    /// Values shared by the PDF reports.
    /// </summary>
    public static class CommanVariables
    {
        /// <summary>
        /// Twips per point: report indents written in twips are divided by this to give points.
        /// </summary>
        public const int htmlConversion = 20;
    }
}
