namespace TalreLin.WordProblem.WordProblemSolver
{
    /// <summary>
    /// The quantity a tile stands for: its name (tiles of one name are one quantity), its value when known, and the number
    /// of equal parts it is cut into.
    /// </summary>
    public class ModelVariable
    {
        public string Name = "";

        public float? Value;

        public int Multiplicator = 1;
    }
}
