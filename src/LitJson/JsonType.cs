/*
 * Seven JSON value kinds, with None first so it is the default zero value.
 */
namespace LitJson
{
    public enum JsonType {
        None,

        Object,
        Array,
        String,
        Natural,
        Real,
        Boolean
    }
}
