// Stand-ins for DG.Tweening and Facebook.Unity: the game's files only name them in using lines, so
// they are empty namespaces compiled with the game (an empty namespace in another assembly does not
// exist for the compiler).
namespace DG.Tweening
{
    internal static class Unused { }
}

namespace Facebook.Unity
{
    internal static class Unused { }
}
