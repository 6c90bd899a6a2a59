/*
 * Internal LitJson enum with five members: InArray, InObject, NotAProperty, Property and Value.
 */
namespace LitJson
{
    internal enum Condition {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
