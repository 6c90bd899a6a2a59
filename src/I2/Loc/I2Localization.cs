/*
 * Declares a byte-backed translation flag enum, six plural categories, and language data flags
 * with power-of-two values.
 */
using UnityEngine;

namespace I2.Loc
{
	public enum TranslationFlag : byte
    {
        Normal       = 0x01,
        AutoTranslated = 0x02};

	public enum ePluralType
	{
		Zero,
		One,
		Two,
		Few,
		Many,
		Plural,
	};

	public enum eLanguageDataFlags
	{
		DISABLED = 1,
		KEEP_LOADED = 2,
		NOT_LOADED = 4,
	};
}
