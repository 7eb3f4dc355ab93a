// The namespace the book info fetcher imports. It uses none of its members, so the namespace stays empty.
namespace VALROVIA.Analytics
{
}
