/*
 * String constants for GameObject tags; each value equals its field name and has to match a tag
 * defined in the project.
 */
using UnityEngine;

public class Tags
{
    public const string
    Enemy = "Enemy",
    Bullet = "Bullet",
    Electric = "Electric",
    Impale = "Impale",
    Blowup = "Blowup",
    Slicer = "Slicer",
    HeroShield = "HeroShield",
    EnemyBullet = "EnemyBullet",
    Hero = "Hero",
    Rocket = "Rocket",
    Passthrough = "Passthrough",
    Eater = "Eater",
    Crusher = "Crusher",
    Floor = "Floor",
    Stucker = "Stucker",
    Freezer = "Freezer",
    Abyss = "Abyss",
    Pickup = "Pickup",
    Transmuter = "Transmuter",
    BeamEnd = "BeamEnd";
}
