namespace QuadaNex
{
    public enum EGameState
    {
        Menu,
        FastRune,
        DescriptionRune,
        ManyRunes,
        Description,
        ManyRunesResult,
        Howto
    }
}
