/*
 * Contract for any type that maps a parameter name to its string value.
 */
using UnityEngine;

namespace I2.Loc
{
	public interface ILocalizationParamsManager
	{
		string 		GetParameterValue( string Param );
	}
}
