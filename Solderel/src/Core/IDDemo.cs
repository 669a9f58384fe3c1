/*
 * Carries one name string and nothing else.
 */
namespace Solderel.Core
{
    public class IdDemo
    {
        public string name { get; set; }
    }
}
