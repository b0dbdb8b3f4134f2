/*
 * Shared callback signatures: each setter takes one value and returns nothing, and each getter
 * takes nothing and returns one value.
 */
using UnityEngine;
using Quamelor.BaseDALMERA.Data;

namespace Quamelor.BaseDALMERA.Delegates
{
	//  CALLBACK SIGNATURES
	public delegate void Raise();
	public delegate void SetString( string value );
	public delegate void SetFloat( float value );
	public delegate void SetBool( bool value );
	public delegate void SetInt( int value );
	public delegate string GetString();
	public delegate bool GetBool();
}
