/// <summary>
/// A row of the pay box table, fetched by BoxTypeID in GetPayBoxInfo.
/// </summary>
public class PayBox
{
    public BOX_TYPE BoxTypeID { get; set; }
    public string BoxNameShow { get; set; }
    public int BoxGemPrice { get; set; }
}
