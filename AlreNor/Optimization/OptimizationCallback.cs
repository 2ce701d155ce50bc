namespace AlreNor.Optimization
{
    /// <summary>
    /// Reports the progress of an optimization: a move or generation count, or a percentage,
    /// as each caller documents.
    /// </summary>
    /// <param name="progress">The progress value.</param>
    public delegate void OptimizationCallback(double progress);
}
