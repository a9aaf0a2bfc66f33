/*
 * Defines eight hero types as HeroBase subclasses. Each constructor fills in fixed data: type id,
 * animation speed, weapon type, two position vectors, icon name and fragment name. Each override
 * returns the name of a sound or animation to play. Several names get a random numeric suffix so
 * that repeated actions vary between clips. Unity's integer Random.Range excludes its upper bound,
 * so Range(1, 3) gives 1 or 2 and Range(1, 4) gives 1 to 3. HeroManager creates and caches one
 * instance per type.
 */
using UnityEngine;

public class BHSon : HeroBase
{
    /// <summary>
    /// Fields are assigned after base() runs, so these values replace any that the base constructor
    /// sets.
    /// </summary>
    public BHSon() : base()
    {
        HType = GameLogicNew.RoleLogicNew.HeroType.BHSon;
        AnimSpeed = 1.3f;
        WType = WeaponType.BigHeadWeapon;
        PlanePos = new Vector3(0f, -1f, 0.1f);
        PaPerPlanePos = new Vector3(0f, 0.08f, 0.23f);
        NameIcon = "Head_Son";
        // BHSon has an empty ChipTypeName, as does IronFaceMan.
        ChipTypeName = string.Empty;
    }

    public override string GetBeAttackSoundName()
    {
        // The suffix is 1 or 2, giving "BeAttack1" or "BeAttack2".
        return "BeAttack" + Random.Range(1, 3);
    }

    public override string GetJumpSoundName()
    {
        // The suffix is 1 to 3, giving "Jump1", "Jump2" or "Jump3".
        return "Jump" + Random.Range(1, 4);
    }

    public override string GetCheerSoundName()
    {
        return "Cheer" + Random.Range(1, 3);
    }

    public override string GetAppearSoundName()
    {
        // The suffix here is 1 to 3; every other hero picks Appear1 or Appear2.
        return "Appear" + Random.Range(1, 4);
    }

    public override string GetSelectedSoundName()
    {
        // BHSon is the only hero with a random Selected clip; the others return "Selected1".
        return "Selected" + Random.Range(1, 3);
    }

    /// <summary>
    /// BHSon is the only hero with random animation names: "jump1" or "jump2", and "LookBackAnim1"
    /// or "LookBackAnim2". The others return the bare names.
    /// </summary>
    public override string GetJumpAnimName()
    {
        return "jump" + Random.Range(1, 3);
    }

    public override string GetLookBackAnimName()
    {
        return "LookBackAnim" + Random.Range(1, 3);
    }
}

/// <summary>
/// Uses the same random be-attack, jump and cheer sounds as BHSon, but fixed selection and
/// animation names.
/// </summary>
public class BHFather : HeroBase
{
    public BHFather()
        : base()
    {
        HType = GameLogicNew.RoleLogicNew.HeroType.BHFather;
        AnimSpeed = 1.2f;
        WType = WeaponType.DadWeapon;
        PlanePos = new Vector3(0f, -0.9f, 0.34f);
        PaPerPlanePos = new Vector3(0f, 0.1f, 0.4f);
        NameIcon = "Head_Dad";
        ChipTypeName = "Fragment_Dad";
    }

    public override string GetBeAttackSoundName()
    {
        return "BeAttack" + Random.Range(1, 3);
    }

    public override string GetJumpSoundName()
    {
        return "Jump" + Random.Range(1, 4);
    }

    public override string GetCheerSoundName()
    {
        return "Cheer" + Random.Range(1, 3);
    }

    public override string GetAppearSoundName()
    {
        return "Appear" + Random.Range(1, 3);
    }

    public override string GetSelectedSoundName()
    {
        return "Selected1";
    }

    public override string GetJumpAnimName()
    {
        return "jump";
    }

    public override string GetLookBackAnimName()
    {
        return "LookBackAnim";
    }
}

/// <summary>
/// Sugar, XiaoMing, MeiXian, IronFaceMan and Panada share one pattern: fixed BeAttack1, Cheer1 and
/// Selected1, jump sound Jump1 or Jump2, and appear sound Appear1 or Appear2.
/// </summary>
public class Sugar : HeroBase
{
    public Sugar()
        : base()
    {
        HType = GameLogicNew.RoleLogicNew.HeroType.Sugar;
        // Sugar and XiaoMing have the highest AnimSpeed of the eight heroes, 1.5; the rest use 1.2
        // or 1.3.
        AnimSpeed = 1.5f;
        WType = WeaponType.CottonCandyWeapon;
        PlanePos = new Vector3(0.1f, -1.1f, 0.14f);
        PaPerPlanePos = new Vector3(0f, 0.19f, 1f);
        NameIcon= "Head_Candy";
        ChipTypeName = "Fragment_Mianhuatang";
    }

    public override string GetBeAttackSoundName()
    {
        return "BeAttack1";
    }

    public override string GetJumpSoundName()
    {
        return "Jump" + Random.Range(1, 3);
    }

    public override string GetCheerSoundName()
    {
        return "Cheer1";
    }

    public override string GetAppearSoundName()
    {
        return "Appear" + Random.Range(1, 3);
    }

    public override string GetSelectedSoundName()
    {
        return "Selected1";
    }

    public override string GetJumpAnimName()
    {
        return "jump";
    }

    public override string GetLookBackAnimName()
    {
        return "LookBackAnim";
    }
}

/// <summary>
/// Makes the same sound and animation choices as BHFather and differs only in its constructor data.
/// </summary>
public class BHMother : HeroBase
{
    public BHMother()
        : base()
    {
        HType = GameLogicNew.RoleLogicNew.HeroType.BHMother;
        AnimSpeed = 1.2f;
        WType = WeaponType.MumWeapon;
        PlanePos = new Vector3(0f, -1.1f, 0f);
        PaPerPlanePos = new Vector3(0f, 0.08f, 0.23f);
        NameIcon = "Head_Mum";
        ChipTypeName = "Fragment_Mum";
    }

    public override string GetBeAttackSoundName()
    {
        return "BeAttack" + Random.Range(1, 3);
    }

    public override string GetJumpSoundName()
    {
        return "Jump" + Random.Range(1, 4);
    }

    public override string GetCheerSoundName()
    {
        return "Cheer" + Random.Range(1, 3);
    }

    public override string GetAppearSoundName()
    {
        return "Appear" + Random.Range(1, 3);
    }

    public override string GetSelectedSoundName()
    {
        return "Selected1";
    }

    public override string GetJumpAnimName()
    {
        return "jump";
    }

    public override string GetLookBackAnimName()
    {
        return "LookBackAnim";
    }
}

public class XiaoMing : HeroBase
{
    public XiaoMing()
        : base()
    {
        HType = GameLogicNew.RoleLogicNew.HeroType.XiaoMing;
        AnimSpeed = 1.5f;
        WType = WeaponType.XiaoMingWeapon;
        PlanePos = new Vector3(0f, -1.15f, 0.14f);
        PaPerPlanePos =new Vector3(0f, 0.08f, 0.23f);
        NameIcon = "Head_Ming";
        ChipTypeName="Fragment_Xiaoming";
    }

    public override string GetBeAttackSoundName()
    {
        return "BeAttack1";
    }

    public override string GetJumpSoundName()
    {
        return "Jump" + Random.Range(1, 3);
    }

    public override string GetCheerSoundName()
    {
        return "Cheer1";
    }

    public override string GetAppearSoundName()
    {
        return "Appear" + Random.Range(1,3);
    }

    public override string GetSelectedSoundName()
    {
        return "Selected1";
    }

    public override string GetJumpAnimName()
    {
        return "jump";
    }

    public override string GetLookBackAnimName()
    {
        return "LookBackAnim";
    }
}

public class MeiXian : HeroBase
{
    public MeiXian()
        : base()
    {
        HType = GameLogicNew.RoleLogicNew.HeroType.MeiXian;
        AnimSpeed = 1.2f;
        WType = WeaponType.MeiXianWeapon;
        PlanePos = new Vector3(0f, -1.22f, 0f);
        // MeiXian and IronFaceMan are the only heroes whose PaPerPlanePos has zero Y; the others
        // have a positive Y.
        PaPerPlanePos = new Vector3(0, 0, 0.23f);
        NameIcon = "Head_Teacher";
        ChipTypeName = "Fragment_Meixian";
    }

    public override string GetBeAttackSoundName()
    {
        return "BeAttack1";
    }

    public override string GetJumpSoundName()
    {
        return "Jump" + Random.Range(1, 3);
    }

    public override string GetCheerSoundName()
    {
        return "Cheer1";
    }

    public override string GetAppearSoundName()
    {
        return "Appear" + Random.Range(1, 3);
    }

    public override string GetSelectedSoundName()
    {
        return "Selected1";
    }

    public override string GetJumpAnimName()
    {
        return "jump";
    }

    public override string GetLookBackAnimName()
    {
        return "LookBackAnim";
    }
}

public class IronFaceMan : HeroBase
{
    public IronFaceMan()
        : base()
    {
        HType = GameLogicNew.RoleLogicNew.HeroType.IronFaceMan;
        AnimSpeed = 1.2f;
        WType = WeaponType.IronFaceManWeapon;
        PlanePos = new Vector3(0f, -1.2f, 0.21f);
        PaPerPlanePos = new Vector3(0, 0, 0.23f);
        NameIcon = "Head_Hero";
        // Empty, as for BHSon.
        ChipTypeName = string.Empty;
    }

    public override string GetBeAttackSoundName()
    {
        return "BeAttack1";
    }

    public override string GetJumpSoundName()
    {
        return "Jump" + Random.Range(1, 3);
    }

    public override string GetCheerSoundName()
    {
        return "Cheer1";
    }

    public override string GetAppearSoundName()
    {
        return "Appear" + Random.Range(1, 3);
    }

    public override string GetSelectedSoundName()
    {
        return "Selected1";
    }

    public override string GetJumpAnimName()
    {
        return "jump";
    }

    public override string GetLookBackAnimName()
    {
        return "LookBackAnim";
    }
}

/// <summary>
/// Same sound and animation pattern as Sugar; only the constructor data differs.
/// </summary>
public class Panada : HeroBase
{
    public Panada()
		: base()
    {
        HType = GameLogicNew.RoleLogicNew.HeroType.Panada;
        AnimSpeed = 1.2f;
        WType = WeaponType.PandaWeapon;
        // The largest PlanePos Z of the eight heroes, 0.42.
        PlanePos = new Vector3(0, -0.96f, 0.42f);
        PaPerPlanePos = new Vector3(0f, 0.08f, 0.23f);
        NameIcon = "Head_Panda";
        ChipTypeName = "Fragment_Panda";
    }

    public override string GetBeAttackSoundName()
    {
        return "BeAttack1";
    }

    public override string GetJumpSoundName()
    {
        return "Jump" + Random.Range(1, 3);
    }

    public override string GetCheerSoundName()
    {
        return "Cheer1";
    }

    public override string GetAppearSoundName()
    {
        return "Appear" + Random.Range(1, 3);
    }

    public override string GetSelectedSoundName()
    {
        return "Selected1";
    }

    public override string GetJumpAnimName()
    {
        // A fixed "jump" with no suffix, as for every hero except BHSon.
        return "jump";
    }

    public override string GetLookBackAnimName()
    {
        return "LookBackAnim";
    }
}
