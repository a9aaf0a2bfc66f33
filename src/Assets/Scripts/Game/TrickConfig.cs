/*
 * Builds one shared table of trick settings on first access to Instance. It reads the
 * CSV/TrickConfig rows once and sorts each into one of four maps by its Kind text, keyed by the
 * row's Type cast to that kind's enum. Rows share generic columns whose meaning depends on Kind.
 */
using System.Collections.Generic;

public class TrickConfig
{
    private static TrickConfig m_pIns = null;
    public static TrickConfig Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new TrickConfig();
            }
            return m_pIns;
        }
    }

    public IDictionary<AccelerateType, AccelerateInfo> AccelerateTrickInfoMap { get; private set; }
    public IDictionary<DecelerateType, DecelerateInfo> DecelerateTrickInfoMap { get; private set; }
    public IDictionary<BounceType, BounceInfo> BounceTrickInfoMap { get; private set; }
    public IDictionary<MudTrpType, MudInfo> MudTrickInfoMap { get; private set; }

    private TrickConfig()
    {
        AccelerateTrickInfoMap = new Dictionary<AccelerateType, AccelerateInfo>();
        DecelerateTrickInfoMap = new Dictionary<DecelerateType, DecelerateInfo>();
        BounceTrickInfoMap = new Dictionary<BounceType, BounceInfo>();
        MudTrickInfoMap = new Dictionary<MudTrpType, MudInfo>();

        IList<TrickRow> rows = CSVTools.LoadAndAnalyse<TrickRow>("CSV/TrickConfig");
        for (int i = 0; i < rows.Count; i++)
        {
            TrickRow r = rows[i];
            // A Kind that matches no case is skipped silently.
            switch (r.Kind)
            {
                case "Accelerate":
                    // Dictionary.Add throws on a repeated Type within the same Kind, which aborts
                    // the constructor, so Instance stays unset and the next access tries the load
                    // again. The same Type number may appear once under each Kind.
                    AccelerateTrickInfoMap.Add((AccelerateType)r.Type, new AccelerateInfo((AccelerateType)r.Type, r.ZDistance, r.ZSpeed, r.SpeedFactor, r.Param));
                    break;
                case "Decelerate":
                    // Decelerate rows ignore Param; Mud rows use only Param, which becomes
                    // EraseTime.
                    DecelerateTrickInfoMap.Add((DecelerateType)r.Type, new DecelerateInfo(r.ZDistance, r.ZSpeed, r.SpeedFactor));
                    break;
                case "Bounce":
                    BounceTrickInfoMap.Add((BounceType)r.Type, new BounceInfo((BounceType)r.Type, r.ZSpeed, r.Param, r.SpeedFactor));
                    break;
                case "Mud":
                    MudTrickInfoMap.Add((MudTrpType)r.Type, new MudInfo(r.Param));
                    break;
            }
        }
    }

    public class TrickRow
    {
        public string Kind { get; set; }
        public int Type { get; set; }
        public float ZDistance { get; set; }
        public float ZSpeed { get; set; }
        public float SpeedFactor { get; set; }
        public float Param { get; set; }
    }
}

/// <summary>
/// A value type, so DecelerateTrick.Init and MudTrp.Init receive copies.
/// </summary>
public struct DecelerateInfo
{
	public float ZDistance;
	public float ZSpeed;
	public float SpeedFactor;

	public DecelerateInfo(float _dis, float _speed, float _factor)
	{
		this.ZDistance = _dis;
		this.ZSpeed = _speed;
		this.SpeedFactor = _factor;
	}
}

public struct MudInfo
{
	public float EraseTime;

	public MudInfo(float _eraseTime)
	{
		this.EraseTime = _eraseTime;
	}
}
