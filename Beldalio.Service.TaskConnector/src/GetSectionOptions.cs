/*
 * Holds the settings for a section request: a station range, left and right widths, a step, an
 * offset and flags, plus method, computation-mode and composed-section choices. All numeric values
 * default to zero.
 */
namespace Beldalio.Service.TaskConnector
{
    public class GetSectionOptions
    {
        public double FromStation { get; set; } = 0.0;
        public double ToStation { get; set; } = 0.0;
        public double LeftSectionWidth { get; set; } = 0.0;
        public double RightSectionWidth { get; set; } = 0.0;
        public double Step { get; set; } = 0.0;
        public int Offset { get; set; } = 0;
        public bool IgnoreIllustrationObjects { get; set; } = true;

        public SectionMethod Method { get; set; } = SectionMethod.ACrossBaseLine;
        public SectionComputationMode ComputationMode { get; set; } = SectionComputationMode.FirstComputation;
        public SectionComposedSection ComposedSection { get; set; } = SectionComposedSection.NoComposedSection;
    }
}
