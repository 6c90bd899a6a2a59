/*
 * Parameterless delegates that return an object for internal use, or a T in the public generic
 * form.
 */
namespace LitJson
{
    internal delegate object FactoryFunc();
    public delegate T FactoryFunc<T>();
}
