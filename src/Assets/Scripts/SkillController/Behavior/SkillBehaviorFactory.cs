/// <summary>
/// Turns a config's numeric SkillBehaviorType into one of five behavior classes and initializes it;
/// that Init in turn asks CreateSkillBehaviorParam for the matching param class. Keep the two
/// switches in step, because a type missing from the second switch gets only the base param class.
/// An unknown type makes CreateSkillBehavior return null, while CreateSkillBehaviorParam falls back
/// to SkillBehaviorParamBase, which just keeps the raw string.
/// </summary>
public static class SkillBehaviorFactory
{
	public static SkillBehaviorBase CreateSkillBehavior(SkillController skillCtrl, LevelBossSkillConfig data)
	{
		SkillBehaviorBase behavior = null;
		switch ((SkillBehaviorType)data.SkillBehaviorType)
		{
			case SkillBehaviorType.SkillBehaviorGenerade:
				behavior = new SkillBehaviorGenerade();
				break;
			case SkillBehaviorType.SkillBehaviorSummon:
				behavior = new SkillBehaviorSummon();
				break;
			case SkillBehaviorType.SkillBehaviorShapeChange:
				behavior = new SkillBehaviorShapeChange();
				break;
			case SkillBehaviorType.SkillBehaviorTurn:
				behavior = new SkillBehaviorTurn();
				break;
			case SkillBehaviorType.SkillBehaviorJump:
				behavior = new SkillBehaviorJump();
				break;
			default:
				return null;
		}
		behavior.Init(skillCtrl, data);
		return behavior;
	}

	public static SkillBehaviorParamBase CreateSkillBehaviorParam(SkillBehaviorType type)
	{
		switch (type)
		{
			case SkillBehaviorType.SkillBehaviorGenerade:
				return new SkillBehaviorGeneradeParam();
			case SkillBehaviorType.SkillBehaviorSummon:
				return new SkillBehaviorSummonParam();
			case SkillBehaviorType.SkillBehaviorShapeChange:
				return new SkillBehaviorShapeChangeParam();
			case SkillBehaviorType.SkillBehaviorTurn:
				return new SkillBehaviorTurnParam();
			case SkillBehaviorType.SkillBehaviorJump:
				return new SkillBehaviorJumpParam();
			default:
				return new SkillBehaviorParamBase();
		}
	}
}
