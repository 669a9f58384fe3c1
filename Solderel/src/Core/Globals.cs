namespace Solderel
{
    /// <summary>
    /// Imported with "using static" by the message and contact models; none of its members are in
    /// use.
    /// </summary>
    public static class Globals
    {
    }
}
