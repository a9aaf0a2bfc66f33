/*
 * Abstract description of a hero. Subclasses set the type number, animation speed, weapon type,
 * plane positions, icon name and chip name. Callers read them through public getters. Each
 * subclass also returns, by name, the sound or animation for each hero action.
 */
using UnityEngine;


public abstract class HeroBase
{
    public int HType { get;protected set; }
    public float AnimSpeed { get; protected set; }
    public WeaponType WType { get; protected set; }
    public Vector3 PlanePos { get; protected set; }
    public Vector3 PaPerPlanePos { get; protected set; }
    public string NameIcon { get; protected set; }
    public string ChipTypeName { get; protected set; }

    public abstract string GetBeAttackSoundName();
    public abstract string GetJumpSoundName();
    public abstract string GetCheerSoundName();
    public abstract string GetAppearSoundName();
    public abstract string GetSelectedSoundName();
    public abstract string GetJumpAnimName();
    public abstract string GetLookBackAnimName();
}
