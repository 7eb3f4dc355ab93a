namespace TalreLin.School.Core.Tools.Pipes
{
    /// <summary>
    /// The product's bank of valuable pipes, bound once per product. Its look-up (GetElement)
    /// returns PipeVlb prefabs, which come with the pipes' area.
    /// </summary>
    public class PipeVlbBk
    {
    }
}
