/*
 * Combinable flags: Serializing | Deserializing gives 3, which covers both directions, and Never
 * is 0.
 */
using System;


namespace LitJson
{
    [Flags]
    public enum JsonIgnoreWhen {
        Never        = 0,
        Serializing  = 1,
        Deserializing = 2
    }
}
