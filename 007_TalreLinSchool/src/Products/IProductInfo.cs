/*
 * Read-only product facts: name, resources directory, year and integer id.
 */
namespace TalreLin.School.Products
{
    public interface IProductInfo
    {
        string Name { get; }
        string ResourcesDirectory { get; }
        int Year { get; }
        int Id { get; }
    }
}
