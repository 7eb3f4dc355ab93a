// The namespace the achievement quiz imports. It uses none of its members, so the namespace stays empty.
namespace Ralvania.CloudStorage.Score
{
}
