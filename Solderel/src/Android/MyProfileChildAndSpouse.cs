/*
 * Pairs a child with flags marking a spouse entry or an add-child entry.
 */
using Solderel.Core;

namespace Solderel.Android
{
    public class MyProfileChildAndSpouse
    {
        public Children _child { get; set; }
        public bool isSpouse { get; set; }
        public bool isAddChild { get; set; }
    }
}
