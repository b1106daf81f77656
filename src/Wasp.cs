/*
 * Uses NormalEnemy's behaviour unchanged, adding nothing of its own.
 */
using UnityEngine;

public class Wasp : NormalEnemy
{
}
