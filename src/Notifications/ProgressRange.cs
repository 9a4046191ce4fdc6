/*
 * Describes a slice of overall progress between two fractions and splits it into equal steps.
 */
namespace Renlerio.Core.Notifications
{
    public class ProgressRange
    {
        public ProgressRange() { }
        public ProgressRange(float start, float end)
        {
            this.Start = start;
            this.End = end;
        }

        //# percent [0.0->1.0]
        public float Start { get; set; }

        //# percent [0.0->1.0]
        public float End { get; set; }

        /// <summary>
        /// Divides the width by the step count: Start 0.2, End 0.8 and 3 steps give 0.2 each. Zero
        /// steps gives infinity or NaN instead of throwing.
        /// </summary>
        public float GetIncrement(int steps)
        {
            return (this.End - this.Start) / steps;
        }
    }
}
