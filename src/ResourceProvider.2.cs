/*
 * Declares the game's enumerations for spells, talents, map boss progress, character roles, frame
 * effects and boss ordering, with no logic of their own.
 */
using UnityEngine;
using UnityEngine.UI;

public enum SpellType
{
    /// <summary>
    /// None has value 0, so it is what an unassigned SpellType field holds.
    /// </summary>
    None,
    FastHeal,
    Renew,
    SlowHeal,
    HealingCircle,
    Angel,
    Dispel,
    DoubleHeal,
    HealingSong,
    HolyShield,
    HolySeal,
    Soulwell
}

/// <summary>
/// SetupButtons in TalentsController casts loop indexes 0 to 7 straight to this type, so these
/// members must stay in this order starting at zero.
/// </summary>
public enum TalentType
{
    LuckyHeals,
    RapidMind,
    FocusedHealing,
    Invigoration,
    ExpansiveCircle,
    TripleHeal,
    SecondBreath,
    CombatWounds
}

public enum MapBossState
{
    Locked,
    Unlocked,
    Defeated
}

public enum CharacterRole
{
    Tank,
    Healer,
    Ranged,
    Melee
}

public enum FrameEffectType
{
    Renew,
    Angel,
    Plague,
    HolyShield,
    InfusionCurse,
    HolySeal,
    GenericCurse,
    DeathWeb,
    ChromaticGreen,
    ChromaticRed,
    ChromaticBlue,
    Jumpcurse,
    Healcurse,
    Impale,
    Blastwave,
    UberCurse,
    DeathCurse,
    NecroticCurse
}

/// <summary>
/// !!! DO NOT CHANGE THE ORDER/INDEX OF THESE VALUES !!!
/// </summary>
public enum InnerBossOrder
{
    Corey = 0,
    Xyonia = 1,
    Dreadlord = 2,
    Firestrasz = 3,
    Batchwerk = 4,
    Lucifer = 5,
    Xxeamna = 6,
    Beast = 7,
    Mushroom = 8,
    Chromagon = 9,
    Dreamrunner = 10,
    Warchief = 11,
    Oldeye = 12,
    Komrog = 13,
    Jaelkiden = 14,
    TutorialBoss = -9000
}
