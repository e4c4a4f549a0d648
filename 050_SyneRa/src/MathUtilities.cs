namespace SyneRa
{
    public static class MathUtilities
    {
        /// <summary>
        /// Scales the size down to fit within maxHeight by maxWidth without changing proportions;
        /// it never enlarges.
        /// </summary>
        public static void ReduceDimensionsWhileKeepingAspectRatio(double initialHeight, double initialWidth, double maxHeight, double maxWidth, out double adjustedHeight, out double adjustedWidth)
        {
            adjustedHeight = initialHeight;
            adjustedWidth = initialWidth;

            // Reduce using the larger of the two dimensions first to 
            // keep it true.
            if (initialHeight > initialWidth)
            {
                ReduceDimensions(ref adjustedHeight, ref adjustedWidth, maxHeight);
                ReduceDimensions(ref adjustedWidth, ref adjustedHeight, maxWidth);
            }
            else
            {
                ReduceDimensions(ref adjustedWidth, ref adjustedHeight, maxWidth);
                ReduceDimensions(ref adjustedHeight, ref adjustedWidth, maxHeight);
            }
        }

        private static void ReduceDimensions(ref double dimensionA, ref double dimensionB, double maxDimensionA)
        {
            // Values below 1 leave both dimensions unchanged, which also guards against dividing
            // by zero.
            if ((dimensionA < 1) || (dimensionB < 1) || (maxDimensionA < 1))
                return;

            // This dimension is already smaller than maxDimensionA. Nothing to do.
            if (dimensionA <= maxDimensionA)
                return;

            // Calculate a value to change 
            double oldA = dimensionA;

            // set a to the max
            dimensionA = maxDimensionA;

            // scale b by the ratio 
            dimensionB = (maxDimensionA * dimensionB) / oldA;
        }
    }
}
