// Stand-in for DevExpress.Utils.Extensions (not available here): the enumerable helper this module calls.
namespace DevExpress.Utils.Extensions;

public static class EnumerableExtensions
{
    public static void ForEach<T>(this IEnumerable<T> aSource, Action<T> aAction)
    {
        foreach (var lItem in aSource.ToList())
        {
            aAction(lItem);
        }
    }
}
