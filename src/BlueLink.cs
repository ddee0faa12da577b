/// <summary>
/// Four link modes, numbered zero through three by explicit values.
/// </summary>
enum BlueLink
{
    linkMode0 = 0,
    linkMode1 = 1,
    linkMode2 = 2,
    linkMode3 = 3,
}
