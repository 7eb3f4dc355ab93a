namespace TalreLin.School.Books
{
    public partial class ManifestException
    {
        /// <summary>
        /// The constructor the container calls through __zenCreateInjectTypeInfo; it takes no
        /// arguments, so the argument array is empty.
        /// </summary>
        static object __zenCreate(object[] args)
        {
            return new ManifestException();
        }
    }
}
