/// <summary>
/// 表示言語（値はドロップダウンの番号とCSVの列に使う）
/// </summary>
public enum Langage
{
    English,
    Japanese,
}
