using UnityEngine;

/// <summary>
/// ANY comes first, so its underlying value is 0.
/// </summary>
public enum PICKUP { ANY, ASSAULT_RIFLE_AMMO, ROCKET_LAUNCHER_AMMO, HEALTH, SHIELD, COIN }
