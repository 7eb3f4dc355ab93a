namespace VALROVIA.NumberLine.Strategy
{
    /// <summary>
    /// Jump hides the landing value, Target the jump size. Normal is the jump mode under the name
    /// the equation view uses.
    /// </summary>
    public enum StrategyMode
    {
        Jump = 0,
        Normal = Jump,
        Target = 1,
    }
}
