/*
 * One text selection action, Copy, which is also the default value.
 */
namespace Solderel.Core
{
    public enum Textselect
    {
        Copy = 0,
    }
}
