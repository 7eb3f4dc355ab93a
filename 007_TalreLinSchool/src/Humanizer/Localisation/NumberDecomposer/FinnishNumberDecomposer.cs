namespace Humanizer.Localisation.NumberDecomposer
{
    /// <summary>
    /// One takes the nominative ("1 ykkönen"), other quantities the partitive ("3 ykköstä"). In the illative
    /// the name is singular whatever the quantity ("3 ykköseen").
    /// </summary>
    internal class FinnishNumberDecomposer : NumberDecomposerBase
    {
        private static readonly string[] IllativeNames = { "ykköseen", "kymmeneen", "sataan", "tuhanteen" };

        public FinnishNumberDecomposer()
            : base("fi",
                new[] { "ykkönen", "kymmenen", "sata", "tuhat" },
                new[] { "ykköstä", "kymmentä", "sataa", "tuhatta" })
        {
        }

        public override string GetPlaceValueName(int digitValue, int digitIndex, GrammaticalCase grammaticalCase)
        {
            return grammaticalCase == GrammaticalCase.Illative
                ? IllativeNames[digitIndex]
                : base.GetPlaceValueName(digitValue, digitIndex, grammaticalCase);
        }
    }
}
