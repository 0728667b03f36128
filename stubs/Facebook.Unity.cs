// Stand-in for the Facebook SDK (Facebook.Unity): the scripts import the namespace and call nothing in it.
namespace Facebook.Unity
{
    public static class FB
    {
    }
}
