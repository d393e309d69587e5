/// <summary>
/// Holds a pair of integers, from and to, set by the constructor.
/// </summary>
internal class ArabicMapping {
    public int from;
    public int to;

    public ArabicMapping(int from, int to)
    {
        this.from = from;
        this.to = to;
    }
}
