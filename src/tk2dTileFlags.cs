/*
 * Tile transform flags stored in bits 24–26, so they can be combined with bitwise OR.
 */
using UnityEngine;

[System.FlagsAttribute]
public enum tk2dTileFlags {
	None 				= 0,
	FlipX				= 0x01000000,
	FlipY				= 0x02000000,
	Rot90				= 0x04000000,
}
