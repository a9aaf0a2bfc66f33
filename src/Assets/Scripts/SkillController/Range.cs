/// <summary>
/// A plain Min/Max pair; whether Max is inclusive is up to each user.
/// </summary>
public class Range<T>
{
    public T Min;
    public T Max;

    public Range(T _min, T _max)
    {
        Min = _min;
        Max = _max;
    }
}
