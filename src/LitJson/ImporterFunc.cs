/*
 * Delegates that convert an input value: object to object internally, and TJson to TValue
 * publicly.
 */
namespace LitJson
{
    internal delegate object ImporterFunc(object input);
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
}
