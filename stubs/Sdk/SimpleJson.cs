// Stand-in for the SimpleJson namespace: src/ only imports it (`using SimpleJson;`) and calls nothing in it.
namespace SimpleJson
{
    // A namespace is only seen by the compiler once it holds a type, so this empty one keeps `using SimpleJson;` valid.
    internal static class Placeholder
    {
    }
}
