/*
 * Shared string constants: text markers for the currency and infinity symbols, and effect, pickup
 * and shader names, so callers use one definition of each.
 */
using UnityEngine;

public class WofS : MonoBehaviour
{
	public const string MOOLA_SYMBOL = "*d*";
	public const string INFINITY = "*inf*";

	public const string RISING_BUBBLES = "UWRisingBubbles";
	public const string RISING_ASHES = "UWRisingAshes";
	public const string ICE_SHARDS = "IceShards";
	public const string PICKUP = "Pickup";
	public const string ADDITIVE_SHADER = "TintAdditiveVertexColor";
	public const string BLEND_SHADER = "tk2d/BlendVertexColor";
	public const string LIT_ADDITIVE_SHADER = "LitTintAdditiveVertexColor";
	public const string LIT_BLEND_SHADER = "tk2d/LitBlendVertexColor";
}
